using System;

namespace Metcal.Storage
{
    /// <summary>An asset (instrument) as a storage back end hands it to the runtime.</summary>
    public interface IAsset
    {
        /// <summary>The asset number (barcode).</summary>
        string Number { get; }

        string SerialNumber { get; }

        string Model { get; }

        string Manufacturer { get; }

        string Description { get; }

        /// <summary>The asset's uid on the server, as text.</summary>
        string Mtag { get; }

        /// <summary>Recall interval, in RecallIntervalUnits.</summary>
        int RecallInterval { get; set; }

        /// <summary>d(ays), w(eeks), m(onths), u(ses) or n(one).</summary>
        string RecallIntervalUnits { get; set; }

        DateTime? NextMaintDate { get; set; }
    }
}
