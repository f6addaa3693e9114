using System;

namespace Metcal.Storage
{
    /// <summary>A workstation whose configuration files are kept by the storage.</summary>
    public class ConfigFileItem
    {
        public string ComputerName { get; set; }

        public string WorkstationName { get; set; }

        public DateTime LastUpdated { get; set; }
    }
}
