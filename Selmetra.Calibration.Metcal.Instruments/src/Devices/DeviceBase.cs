using System;
using System.Collections.Generic;
using Selmetra.Calibration.Metcal.Instruments.Enums;

namespace Selmetra.Calibration.Metcal.Instruments.Devices
{
    /// <summary>
    /// What a configured instrument and an auxiliary device of it have in common.
    /// </summary>
    public abstract class DeviceBase : IDevice
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public DeviceCode DeviceCode { get; set; }
        public string AssetNumber { get; set; }
        public List<string> Attributes { get; set; } = new List<string>();
        public DeviceAttribute AttributeFlags { get; set; }
        public Interval Interval { get; set; }

        public override string ToString() => Name;
    }
}
