using Selmetra.Calibration.Metcal.Instruments.Enums;

namespace Selmetra.Calibration.Metcal.Instruments.Helpers;

/// <summary>
/// Device Helper
/// </summary>
public static partial class DeviceHelper
{
    /// <summary>
    /// Returns correct description for each device attribute
    /// </summary>
    public static string AttributeFullName(DeviceCode deviceCode, DeviceAttribute attributeCode) => deviceCode switch
    {

        DeviceCode.Agilent53131A or DeviceCode.Agilent53132A => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "3 GHz RF Input Ch 3 (Option 030)",
            DeviceAttribute.ACV => "5 GHz RF Input Ch 3 (Option 050)",
            DeviceAttribute.DCV => "12.4 GHz RF Input Ch 3 (Option 124)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "100 MHz to < 200 MHz RF Input Ch 3",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "200 MHz to 1.5 GHz RF Input Ch 3",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "> 1.5 GHz to 3 GHz RF Input Ch 3",
            DeviceAttribute.A53100_3GHZ_5GHZ => "> 3 GHz to 5 GHz RF Input Ch 3",
            DeviceAttribute.A53100_5GHZ_12_4GHZ => "> 5 GHz to 12.4 GHz RF Input Ch 3",
            _ => string.Empty,
        },
        DeviceCode.Agilent53181A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "1.5 GHz RF Input Ch 2 (Option 015)",
            DeviceAttribute.BUNDESWEHR => "3 GHz RF Input Ch 2 (Option 030)",
            DeviceAttribute.ACV => "5 GHz RF Input Ch 2 (Option 050)",
            DeviceAttribute.DCV => "12.4 GHz RF Input Ch 2 (Option 124)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "100 MHz to < 200 MHz RF Input Ch 2",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "200 MHz to 1.5 GHz RF Input Ch 2",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "> 1.5 GHz to 3 GHz RF Input Ch 2",
            DeviceAttribute.A53100_3GHZ_5GHZ => "> 3 GHz to 5 GHz RF Input Ch 2",
            DeviceAttribute.A53100_5GHZ_12_4GHZ => "> 5 GHz to 12.4 GHz RF Input Ch 2",
            _ => string.Empty,
        },
        DeviceCode.AgilentESA => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "3.0 GHz",
            DeviceAttribute.BUNDESWEHR => "6.7 GHz",
            DeviceAttribute.ACV => "13.2 GHz",
            DeviceAttribute.DCV => "26.5 GHz",
            DeviceAttribute.A53100_100MHZ_200MHZ => "AC Coupling",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "ESA-E Series",
            DeviceAttribute.A53100_5GHZ_12_4GHZ => "Option 120 (Wide Offset Phase Improvement)",
            DeviceAttribute.A53100_3GHZ_5GHZ => "Option 1D5 (High-stability Reference)",
            DeviceAttribute.OPTION_1DN => "Option 1DN (50 Ohm Tracking Generator)",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "Option 1DR (Narrow RBW)",
            DeviceAttribute.OPTION_1DS => "Option 1DS (Preamplifier)",
            DeviceAttribute.OPTION_219 => "Option 219 (Noise Figure Measurement)",
            DeviceAttribute.OPTION_226 => "Option 226 (Phase Noise Measurement)",
            DeviceAttribute.OPTION_AYX => "Option AYX (Fast Time Domain Sweep)",
            DeviceAttribute.OPTION_233 => "Option UKB (Low Frequency Extension to 100 Hz)",
            _ => string.Empty,
        },
        DeviceCode.AgilentEPM => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Channel B",
            DeviceAttribute.ACV => "Rear POWER REF",
            DeviceAttribute.BUNDESWEHR => "USB",
            _ => string.Empty,
        },
        DeviceCode.AgilentPSA => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "E4443A 6.7 GHz",
            DeviceAttribute.ACV => "E4445A 13.2 GHz",
            DeviceAttribute.CHAN5 => "E4440A 26.5 GHz",
            DeviceAttribute.A53100_100MHZ_200MHZ => "E4447A 42.98 GHz",
            DeviceAttribute.DCV => "E4446A 44.0 GHz",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "E4448A 50.0 GHz",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "PSA Option 107 (Audio Input)",
            DeviceAttribute.A53100_3GHZ_5GHZ => "PSA Option 110 (Microwave/Millimeter Wave Preamplifier)",
            DeviceAttribute.A53100_5GHZ_12_4GHZ => "PSA Option 123 (Switchable Microwave Preselector Bypass)",
            DeviceAttribute.OPTION_1DS => "PSA Option 1DS (100 kHz to 3 GHz built-in preamplifier)",
            DeviceAttribute.OPTION_219 => "PSA Option 219 (Noise Figure)",
            DeviceAttribute.OPTION_226 => "PSA Option 226 (Phase Noise)",
            DeviceAttribute.OPTION_233 => "PSA Option 233 (N5531S Measuring Receiver)",
            DeviceAttribute.OPTION_1DN => "PSA Option 241 (Flexible Modulation Analysis)",
            DeviceAttribute.OPTION_AYX => "PSA Option B7J (Digital Demodulation Hardware)",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.ClarkeHess5500 => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "Option 2",
            _ => string.Empty,
        },
        DeviceCode.Wavetek1271 or DeviceCode.Wavetek1281 => attributeCode switch
        {
            DeviceAttribute.ACV => "AC Voltage (Option 10)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "Current (Option 30)",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Resistance (Option 20)",
            _ => string.Empty,
        },
        DeviceCode.Datron4000 or DeviceCode.Datron4000A => attributeCode switch
        {
            DeviceAttribute.A53100_100MHZ_200MHZ => "Current (Option 20)",
            DeviceAttribute.DCV => "DC Voltage (Standard)",
            DeviceAttribute.BUNDESWEHR => "1000 V Range (Standard)",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Resistance (Option 20)",
            _ => string.Empty,
        },
        DeviceCode.Datron4200 or DeviceCode.Datron4200A => attributeCode switch
        {
            DeviceAttribute.ACV => "AC Voltage (Standard)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "Current (Option 30)",
            DeviceAttribute.BUNDESWEHR => "1000 V Range (Standard)",
            _ => string.Empty,
        },
        DeviceCode.Datron4700 => attributeCode switch
        {
            DeviceAttribute.ACV => "AC Voltage (Standard)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "Current (Option 20)",
            DeviceAttribute.DCV => "DC Voltage (Standard)",
            DeviceAttribute.BUNDESWEHR => "1000 V Range (Option 10)",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Resistance (Option 20)",
            _ => string.Empty,
        },
        DeviceCode.Datron4705 => attributeCode switch
        {
            DeviceAttribute.ACV => "AC Voltage (Standard)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "Current (Standard)",
            DeviceAttribute.DCV => "DC Voltage (Standard)",
            DeviceAttribute.BUNDESWEHR => "1000 V Range (Standard)",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Resistance (Standard)",
            _ => string.Empty,
        },
        DeviceCode.Datron4707 => attributeCode switch
        {
            DeviceAttribute.ACV => "AC Voltage (Standard)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "Current (Option 27)",
            DeviceAttribute.DCV => "DC Voltage (Standard)",
            DeviceAttribute.BUNDESWEHR => "1000 V Range (Option 17)",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Resistance (Option 27)",
            _ => string.Empty,
        },
        DeviceCode.Datron4708 => attributeCode switch
        {
            DeviceAttribute.ACV => "AC Voltage (Option 20)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "Current (Option 30)",
            DeviceAttribute.DCV => "DC Voltage (Option 10)",
            DeviceAttribute.BUNDESWEHR => "1000 V Range (Options 10 & 20)",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Resistance (Option 30)",
            _ => string.Empty,
        },
        DeviceCode.Wavetek4800 or DeviceCode.Wavetek4808 => attributeCode switch
        {
            DeviceAttribute.ACV => "AC Voltage (Option 20)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "Current (Option 40)",
            DeviceAttribute.DCV => "DC Voltage (Option 10)",
            DeviceAttribute.BUNDESWEHR => "1000 V Range (Option 30)",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Resistance (Option 50)",
            DeviceAttribute.CHAN5 => "Wideband AC Voltage (Option 70)",
            _ => string.Empty,
        },
        DeviceCode.Wavetek4800A or DeviceCode.Wavetek4805 => attributeCode switch
        {
            DeviceAttribute.ACV => "AC Voltage (Standard)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "Current (Standard)",
            DeviceAttribute.DCV => "DC Voltage (Standard)",
            DeviceAttribute.BUNDESWEHR => "1000 V Range (Standard)",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Resistance (Standard)",
            DeviceAttribute.CHAN5 => "Wideband AC Voltage (Option 70)",
            _ => string.Empty,
        },
        DeviceCode.Wavetek9100 => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "Power (Option PWR)",
            DeviceAttribute.CHAN5 => "250 MHz Scope Cal (9100/250)",
            DeviceAttribute.ACV => "600 MHz Scope Cal (9100/600)",
            DeviceAttribute.DCV => "High Voltage Resistance (Option 135)",
            _ => string.Empty,
        },
        DeviceCode.Wavetek9500 => attributeCode switch
        {
            DeviceAttribute.ACV => "9500/600 (600 MHz)",
            DeviceAttribute.DCV => "9500/1100 (1100 MHz)",
            DeviceAttribute.BUNDESWEHR => "9500/3200 (3200 MHz)",
            DeviceAttribute.CHAN5 => "Option 5 (5 channel output capability",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Option 100 (High Stability Crystal Reference)",
            DeviceAttribute.A53100_100MHZ_200MHZ => "9500B Required",
            _ => string.Empty,
        },
        DeviceCode.AgilentE4418B or DeviceCode.AgilentE4419B or DeviceCode.HewlettPackardEPM_441A or DeviceCode.HewlettPackardEPM_442A or DeviceCode.HewlettPackardE4418A or DeviceCode.HewlettPackardE4419A when attributeCode == DeviceAttribute.ACV => "Option 003: Rear POWER REF",
        DeviceCode.AgilentE9300A => attributeCode switch
        {
            DeviceAttribute.A53100_100MHZ_200MHZ => "Option H24",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Option H25",
            _ => string.Empty,
        },
        DeviceCode.AgilentE9304A => attributeCode switch
        {
            DeviceAttribute.ACV => "Option H18",
            DeviceAttribute.DCV => "Option H19",
            _ => string.Empty,
        },
        DeviceCode.AgilentE9304A_H18 => "Option H18",
        DeviceCode.AgilentE9304A_H19 => "Option H19",
        DeviceCode.AgilentE9300A_H24 => "Option H24",
        DeviceCode.AgilentE9300A_H25 => "Option H25",
        DeviceCode.Selmetra5080A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Megohm Option",
            DeviceAttribute.BUNDESWEHR => "200 MHz Scope Cal Option",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5100B => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Wideband AC Voltage (5100B-03)",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5320A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "AC/DC Voltage Calibrator",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5322A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "AC/DC Voltage Calibrator",
            DeviceAttribute.BUNDESWEHR => "5.5 kV Resistance Decade",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5500A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "300 MHz Oscilloscope Calibration Option",
            DeviceAttribute.ACV => "600 MHz Oscilloscope Calibration Option",
            DeviceAttribute.BUNDESWEHR => "Extended Performance (5500A/EP)",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5502A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "300 MHz Oscilloscope Calibration Option",
            DeviceAttribute.ACV => "600 MHz Oscilloscope Calibration Option",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5520A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "300 MHz Oscilloscope Calibration Option",
            DeviceAttribute.ACV => "600 MHz Oscilloscope Calibration Option",
            DeviceAttribute.DCV => "1100 MHz Oscilloscope Calibration Option",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5522A => attributeCode switch
        {
            DeviceAttribute.ACV => "600 MHz Oscilloscope Calibration Option",
            DeviceAttribute.DCV => "1100 MHz Oscilloscope Calibration Option",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5530A => attributeCode switch
        {
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Dual Voltage",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "Harmonics",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5540A => attributeCode switch
        {
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "Harmonics",
            DeviceAttribute.ACV => "600 MHz Oscilloscope Calibration Option",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5550A => attributeCode switch
        {
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Dual Voltage",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "Harmonics",
            DeviceAttribute.ACV => "600 MHz Oscilloscope Calibration Option",
            DeviceAttribute.DCV => "1100 MHz Oscilloscope Calibration Option",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5560A => attributeCode switch
        {
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Dual Voltage",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "Harmonics",
            DeviceAttribute.ACV => "600 MHz Oscilloscope Calibration Option",
            DeviceAttribute.DCV => "1100 MHz Oscilloscope Calibration Option",
            DeviceAttribute.A53100_100MHZ_200MHZ => "2100 MHz Oscilloscope Calibration Option",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5700A or DeviceCode.Selmetra5720A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Wideband AC Voltage",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5730A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "30 MHz Wideband AC Voltage",
            DeviceAttribute.BUNDESWEHR => "50 MHz Wideband AC Voltage",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5790B => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "30 MHz Wideband AC Voltage",
            DeviceAttribute.BUNDESWEHR => "50 MHz Wideband AC Voltage",
            DeviceAttribute.ACV => "50 MHz/AF Wideband AC Voltage",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5800A => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "Bundeswehr",
            DeviceAttribute.CHAN5 => "Five Channel Output Option",
            DeviceAttribute.A53100_100MHZ_200MHZ => "GHz Option",
            _ => string.Empty,
        },
        DeviceCode.Selmetra5820A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Five Channel Output Option",
            DeviceAttribute.A53100_100MHZ_200MHZ => "GHz Option",
            _ => string.Empty,
        },
        DeviceCode.Selmetra6100A => attributeCode switch
        {
            DeviceAttribute.ACV => "20 MHz Reference Clock Option",
            DeviceAttribute.DCV => "Energy Counter Option",
            DeviceAttribute.CHAN5 => "80A Current Option",
            _ => string.Empty,
        },
        DeviceCode.Selmetra6100B or DeviceCode.Selmetra6105A => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "50A Current Option",
            DeviceAttribute.CHAN5 => "80A Current Option",
            DeviceAttribute.ACV => "20 MHz Reference Clock Option",
            DeviceAttribute.DCV => "Energy Counter Option",
            _ => string.Empty,
        },
        DeviceCode.Selmetra6101A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "80A Current Option",
            _ => string.Empty,
        },
        DeviceCode.Selmetra6101B or DeviceCode.Selmetra6106A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "80A Current Option",
            DeviceAttribute.BUNDESWEHR => "50A Current Option",
            _ => string.Empty,
        },
        DeviceCode.Selmetra8506A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "1000V AC Range (8506A/CT)",
            _ => string.Empty,
        },
        DeviceCode.Selmetra8508A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Rear Input Terminals (Option 01)",
            _ => string.Empty,
        },
        DeviceCode.Selmetra9500B => attributeCode switch
        {
            DeviceAttribute.ACV => "9500B/600 (600 MHz)",
            DeviceAttribute.DCV => "9500B/1100 (1100 MHz)",
            DeviceAttribute.BUNDESWEHR => "9500B/3200 (3200 MHz)",
            _ => string.Empty,
        },
        DeviceCode.Selmetra9640A or DeviceCode.Selmetra9640A_LPNX => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "9600FC",
            DeviceAttribute.CHAN5 => "9640A-LPN",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Selmetra9640A_LPN => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "9600FC",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Selmetra96040A => attributeCode switch
        {
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Selmetra96270A => attributeCode switch
        {
            DeviceAttribute.ACV => "96270A/LL",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.Guildline6530 => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "Extended Performance",
            _ => string.Empty,
        },
        DeviceCode.HewlettPackard3458A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "High Voltage Option",
            _ => string.Empty,
        },
        DeviceCode.HewlettPackard3325B => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Option 002: High Voltage",
            _ => string.Empty,
        },
        DeviceCode.HewlettPackard5335A => attributeCode switch
        {
            DeviceAttribute.ACV => "Option 020: DC Voltmeter Module",
            DeviceAttribute.DCV => "Option 030: C-Channel Input Module",
            DeviceAttribute.A53100_100MHZ_200MHZ => "Option 040: Programmable Input Amplifiers",
            _ => string.Empty,
        },
        DeviceCode.HewlettPackard5350B or DeviceCode.HewlettPackard5351B => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Option 006: Limiter",
            _ => string.Empty,
        },
        DeviceCode.HewlettPackard8485A or DeviceCode.HewlettPackard8485D => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "Option 033",
            _ => string.Empty,
        },
        DeviceCode.HewlettPackard34420A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Rosemount 162CE Standard Platinum Resistance Thermometer",
            DeviceAttribute.BUNDESWEHR => "Hart Scientific 5628 Platinum Resistance Thermometer",
            _ => string.Empty,
        },
        DeviceCode.AgilentN1913A or DeviceCode.AgilentN1914A => attributeCode switch
        {
            DeviceAttribute.BUNDESWEHR => "USB Port(s)",
            DeviceAttribute.ACV => "Option 003: Rear POWER REF",
            _ => string.Empty,
        },
        DeviceCode.AgilentN5532A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "100 kHz to 10 MHz",
            DeviceAttribute.BUNDESWEHR => "10 MHz to 30MHz",
            DeviceAttribute.ACV => "30 MHz to 50 MHz",
            DeviceAttribute.DCV => "50 MHz to 4.2 GHz",
            DeviceAttribute.A53100_100MHZ_200MHZ => "4.2 GHz to 18 GHz",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "18 GHz to 26.5 GHz",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "26.5 GHz to 50 GHz",
            _ => string.Empty,
        },
        DeviceCode.AgilentN8481A or DeviceCode.AgilentN8481B or DeviceCode.AgilentN8481H or DeviceCode.AgilentN8482A or DeviceCode.AgilentN8486AQ or DeviceCode.AgilentN8486AR or DeviceCode.AgilentN8487A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Option CFT",
            _ => string.Empty,
        },
        DeviceCode.AgilentN8485A => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Option CFT",
            DeviceAttribute.BUNDESWEHR => "Option 033",
            _ => string.Empty,
        },
        DeviceCode.RohdeSchwarzNRP_ZXX => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "DC to 0.01 Hz",
            DeviceAttribute.BUNDESWEHR => "0.01 Hz to 9 kHz",
            DeviceAttribute.ACV => "9 kHz to 6 GHz",
            DeviceAttribute.DCV => "6 GHz to 8 GHz",
            DeviceAttribute.A53100_100MHZ_200MHZ => "8 GHz to 18 GHz",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "18 GHz to 40 GHz",
            _ => string.Empty,
        },
        DeviceCode.SelmetraOscilloscopeCalibrator => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "300 MHz",
            DeviceAttribute.BUNDESWEHR => "600 MHz",
            DeviceAttribute.ACV => "1.1 GHz",
            DeviceAttribute.DCV => "2.1 GHz",
            DeviceAttribute.A53100_100MHZ_200MHZ => "5 Channel",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "Current",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "Fast Edge",
            DeviceAttribute.A53100_3GHZ_5GHZ => "High Voltage",
            DeviceAttribute.A53100_5GHZ_12_4GHZ => "Marker Wave Shape",
            DeviceAttribute.OPTION_1DS => "Voltage Measurement",
            DeviceAttribute.OPTION_219 => "Impedance Measurement",
            DeviceAttribute.OPTION_226 => "Overload Pulse",
            DeviceAttribute.OPTION_233 => "Pulse",
            DeviceAttribute.OPTION_1DN => "Tunnel Diode Pulser",
            DeviceAttribute.OPTION_AYX => "Video",
            DeviceAttribute.O_CAL_WAVEGEN => "Wave Generator",
            _ => string.Empty,
        },
        DeviceCode.SelmetraPM6304 or DeviceCode.SelmetraPM6306 => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "DC Measurement",
            _ => string.Empty,
        },
        DeviceCode.PhilipsPM6666 => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "Channel C (PM 9806B)",
            _ => string.Empty,
        },
        DeviceCode.PhilipsPM6680 or DeviceCode.PhilipsPM6685 or DeviceCode.PhilipsPM6681 => attributeCode switch
        {
            _ when attributeCode.HasFlag(DeviceAttribute.CHAN5) => "1.3 GHz Channel C (PM 9621)",
            _ when attributeCode.HasFlag(DeviceAttribute.BUNDESWEHR) => "2.7 GHz Channel C (PM 9624)",
            _ when attributeCode.HasFlag(DeviceAttribute.ACV) => "4.5 GHz Channel C (PM 9625)",
            _ when attributeCode.HasFlag(DeviceAttribute.DCV) => "8.0 GHz Channel C (PM 9638)",
            _ when attributeCode.HasFlag(DeviceAttribute.A53100_100MHZ_200MHZ) => "70 MHz to < 100 MHz",
            _ when attributeCode.HasFlag(DeviceAttribute.A53100_200MHZ_1_5GHZ) => "100 MHz to < 150 MHz",
            _ when attributeCode.HasFlag(DeviceAttribute.A53100_1_5GHZ_3GHZ) => "150 MHz to < 300 MHz",
            _ when attributeCode.HasFlag(DeviceAttribute.A53100_3GHZ_5GHZ) => "300 MHz to 1.3 GHz",
            _ when attributeCode.HasFlag(DeviceAttribute.A53100_5GHZ_12_4GHZ) => "> 1.3 GHz to 2.7 GHz",
            _ when attributeCode.HasFlag(DeviceAttribute.OPTION_1DS) => "> 2.7 GHz to 4.5 GHz",
            _ when attributeCode.HasFlag(DeviceAttribute.OPTION_219) => "> 4.5 GHz to 8 GHz",
            _ => string.Empty,
        },
        DeviceCode.SelmetraPM6690 => attributeCode switch
        {
            _ when attributeCode.HasFlag(DeviceAttribute.CHAN5) => "3 GHz Input C (PM 6690/6xx)",
            _ when attributeCode.HasFlag(DeviceAttribute.BUNDESWEHR) => "8 GHz Input C (PM 6690/7xx)",
            _ when attributeCode.HasFlag(DeviceAttribute.DCV) => "20 GHz Input C (PM 6690/8xx)",
            _ when attributeCode.HasFlag(DeviceAttribute.A53100_100MHZ_200MHZ) => "100 MHz to < 200 MHz",
            _ when attributeCode.HasFlag(DeviceAttribute.A53100_1_5GHZ_3GHZ) => "200 MHz to 3 GHz",
            _ when attributeCode.HasFlag(DeviceAttribute.A53100_200MHZ_1_5GHZ) => "> 3 GHz to 8 GHz",
            _ when attributeCode.HasFlag(DeviceAttribute.A53100_3GHZ_5GHZ) => "> 8 GHz to 20 GHz",
            _ => string.Empty,
        },
        DeviceCode.RohdeSchwarzFSMR => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "3.6 GHz FSMR",
            DeviceAttribute.ACV => "26.5 GHz FSMR",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "43.0 GHz FSMR",
            DeviceAttribute.A53100_3GHZ_5GHZ => "50.0 GHz FSMR",
            DeviceAttribute.A53100_5GHZ_12_4GHZ => "FSMR-B2: YIG-Preselector",
            DeviceAttribute.OPTION_219 => "FSU-B4: OCXO 10 MHz Reference",
            DeviceAttribute.OPTION_226 => "FSU-B9: Tracking Generator",
            DeviceAttribute.OPTION_233 => "FSU-B12: Output Attenuator",
            DeviceAttribute.OPTION_1DS => "FSU-B23, FSMR-B23: Preamplifier",
            DeviceAttribute.OPTION_1DN => "FS-K3/FS-K30: Noise Measurement Software",
            DeviceAttribute.OPTION_AYX => "FS-K4/FS-K40: Phase Noise Measurement Software",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        DeviceCode.RohdeSchwarzFSU => attributeCode switch
        {
            DeviceAttribute.CHAN5 => "3.6 GHz FSU",
            DeviceAttribute.BUNDESWEHR => "8.0 GHz FSU",
            DeviceAttribute.ACV => "26.5 GHz FSU",
            DeviceAttribute.DCV => "31.0 GHz FSU",
            DeviceAttribute.A53100_100MHZ_200MHZ => "32.0 GHz FSU",
            DeviceAttribute.A53100_200MHZ_1_5GHZ => "43.0 GHz FSU",
            DeviceAttribute.A53100_1_5GHZ_3GHZ => "46.0 GHz FSU",
            DeviceAttribute.A53100_3GHZ_5GHZ => "50.0 GHz FSU",
            DeviceAttribute.OPTION_219 => "FSU-B4: OCXO 10 MHz Reference",
            DeviceAttribute.OPTION_226 => "FSU-B9: Tracking Generator",
            DeviceAttribute.OPTION_233 => "FSU-B12: Output Attenuator",
            DeviceAttribute.OPTION_1DS => "FSU-B23, FSMR-B23: Preamplifier",
            DeviceAttribute.OPTION_1DN => "FS-K3/FS-K30: Noise Measurement Software",
            DeviceAttribute.OPTION_AYX => "FS-K4/FS-K40: Phase Noise Measurement Software",
            DeviceAttribute.O_CAL_WAVEGEN => "External Frequency Reference",
            _ => string.Empty,
        },
        _ => string.Empty,
    };
}
