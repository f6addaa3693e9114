/*
 * Describes a device record whose properties are all settable, holding attributes twice: as a list
 * of strings and as a separate typed attribute value.
 */
using Selmetra.Calibration.Metcal.Instruments.Enums;
using System;
using System.Collections.Generic;

namespace Selmetra.Calibration.Metcal.Instruments.Devices
{
    public interface IDevice
    {
        Guid Id { get; set; }
        string Name { get; set; }
        DeviceCode DeviceCode { get; set; }
        string AssetNumber { get; set; }
        List<string> Attributes { get; set; }
        DeviceAttribute AttributeFlags { get; set; }
        Interval Interval { get; set; }
    }
}
