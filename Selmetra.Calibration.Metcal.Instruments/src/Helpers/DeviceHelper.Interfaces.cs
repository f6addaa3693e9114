/*
 * Sorts DeviceCode values into capability groups: 488.2 command support, IEEE488 (GPIB) and RS232
 * interfaces, 525A and 700 series pressure head modules, the Datron 4 series, EPM devices,
 * auxiliary-only devices and the 5500/5700 group tested by IsOCAL. Each method takes one code and
 * returns a bool, and none of them holds state of its own. Most tests are switch statements over
 * explicit lists with a false default, while Is700PressureModule and IsEPM compare the enum's
 * numeric values against declared ranges. Composite tests build on the lists:
 * HasRS232AndIEEEInterfaces needs both interface lists, IsPressureModule accepts either module
 * test, and Is488_2 first asks IsSCPI.
 */
using Selmetra.Calibration.Metcal.Instruments.Enums;

namespace Selmetra.Calibration.Metcal.Instruments.Helpers
{
    /// <summary>
    /// A helper class with methods and properties dealing with a particular DeviceCode.
    /// </summary>
    public static partial class DeviceHelper
    {   
        /// <summary>
        /// Returns true if the specified device has a 488.2 set of commands. 
        /// </summary>
        public static bool Is488_2(DeviceCode deviceCode)
        {
            // Any code that IsSCPI accepts is reported as 488.2 before the switch runs, so the
            // switch below is reached only for codes IsSCPI rejects, and a SCPI device does not
            // need to be repeated there.
            if (DeviceHelper.IsSCPI(deviceCode))
                return true;

            // Every code listed in this switch also appears in the HasIEEE488Interface list, so
            // adding a 488.2 device here without adding it there would give a 488.2 device that
            // reports no GPIB interface. Codes that return true through IsSCPI are not checked
            // against that list here.
            switch (deviceCode)
            {
                // The stacked case labels share one body, so each listed code reaches the same
                // return true. C# allows labels with no statements between them to fall through
                // this way.
                case DeviceCode.Selmetra5700A:
                case DeviceCode.Selmetra5500A:
                case DeviceCode.Selmetra45:
                case DeviceCode.Selmetra5720A:
                case DeviceCode.Selmetra5520A:
                case DeviceCode.Selmetra5800A:
                case DeviceCode.Marconi2024:
                case DeviceCode.HewlettPackard437B:
                case DeviceCode.Selmetra5820A:
                case DeviceCode.Selmetra2620T:
                case DeviceCode.Wavetek1281:
                case DeviceCode.Wavetek1271:
                case DeviceCode.Wavetek4950:
                case DeviceCode.Selmetra525A:
                case DeviceCode.Selmetra8508A:
                case DeviceCode.SelmetraPM6304:
                case DeviceCode.SelmetraPM6304C:
                case DeviceCode.SelmetraPM6306:
                case DeviceCode.Guildline6520:
                case DeviceCode.Selmetra525B:
                case DeviceCode.AnritsuML2530A:
                case DeviceCode.AnritsuML2437A:
                case DeviceCode.AnritsuML2438A:
                case DeviceCode.Selmetra5522A:
                case DeviceCode.Selmetra5502A:
                case DeviceCode.Selmetra5502E:
                case DeviceCode.Selmetra7526A:
                case DeviceCode.Selmetra5730A:
                case DeviceCode.Selmetra5790B:
                case DeviceCode.Selmetra5550A:
                case DeviceCode.Selmetra5560A:
                case DeviceCode.Selmetra8558A:
                case DeviceCode.Selmetra8588A:
                case DeviceCode.Guildline6530:
                case DeviceCode.Selmetra5540A:
                case DeviceCode.Keithley2290_5:
                case DeviceCode.Selmetra6004A:
                case DeviceCode.Selmetra5530A:
                    {
                        return true;
                    }
                default:
                    {
                        // Any code not listed here and not accepted by IsSCPI is treated as having
                        // no 488.2 command set. This includes members added to DeviceCode later,
                        // until they are added to this list.
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns true if the provided DeviceCode represents a 525A Pressure Head module 
        /// </summary>
        public static bool Is525APressureModule(DeviceCode deviceCode)
        {
            // Each head module has its own code separate from Selmetra525A itself, so the base
            // calibrator is not a pressure module and the modules are not in the interface lists.
            switch (deviceCode)
            {
                // These 14 head codes are matched by name rather than by a numeric range, so
                // unlike Is700PressureModule, the order in which they are declared in DeviceCode
                // does not affect the result.
                case DeviceCode.Selmetra525A_PA7:
                case DeviceCode.Selmetra525A_P05:
                case DeviceCode.Selmetra525A_P06:
                case DeviceCode.Selmetra525A_P07:
                case DeviceCode.Selmetra525A_P08:
                case DeviceCode.Selmetra525A_P29:
                case DeviceCode.Selmetra525A_PA4:
                case DeviceCode.Selmetra525A_PV4:
                case DeviceCode.Selmetra525A_P02:
                case DeviceCode.Selmetra525A_PA6:
                case DeviceCode.Selmetra525A_PA8:
                case DeviceCode.Selmetra525A_P04:
                case DeviceCode.Selmetra525A_P03:
                case DeviceCode.Selmetra525A_PA5:
                    {
                        return true;
                    }
                default:
                    {
                        // Selmetra525B and every code not in the list above return false. Because
                        // 700 series modules also land here, IsPressureModule has to combine this
                        // test with Is700PressureModule.
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns true if the provided DeviceCode represents a 700 series Pressure Head module 
        /// </summary>
        public static bool Is700PressureModule(DeviceCode deviceCode)
        {
            // Range test on the enum's numeric values: every member declared between Selmetra700PCL
            // and Selmetra752AH counts as a 700 series module, so new members must keep that
            // declaration order or be placed outside it. && binds tighter than ||, so the range
            // pair is tested as one unit before the two single codes.
            if ((deviceCode >= DeviceCode.Selmetra700PCL)
                && (deviceCode <= DeviceCode.Selmetra752AH)
                || (deviceCode == DeviceCode.PorterPressureModule)
                || (deviceCode == DeviceCode.HartPressureModule))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns true if the provided DeviceCode represents a pressure module (500 and 700 series) 
        /// </summary>
        public static bool IsPressureModule(DeviceCode deviceCode)
        {
            // Short-circuit OR: Is525APressureModule is called only when the 700 series test
            // returns false, for example for Selmetra525A_P05. PorterPressureModule returns true
            // from the first test alone. Both tests are side-effect free, so the order affects
            // only which one runs.
            return DeviceHelper.Is700PressureModule(deviceCode) || (DeviceHelper.Is525APressureModule(deviceCode));
        }
        
        /// <summary>
        /// Returns true if the provided DeviceCode represents a device that utilizes both RS232 and an IEEE488 - GPIB interfaces 
        /// </summary>
        public static bool HasRS232AndIEEEInterfaces(DeviceCode deviceCode)
        {
            // A code must appear in both switch lists. Selmetra5500A is in both and gives true.
            // Selmetra2635T is only in the RS232 list and HewlettPackard3458A only in the IEEE488
            // list, so each gives false.
            return (DeviceHelper.HasRS232Interface(deviceCode)) && (DeviceHelper.HasIEEE488Interface(deviceCode));
        }

        /// <summary>
        /// Returns true if the provided DeviceCode represents a device that utilizes communications in an IEEE488 - GPIB interface 
        /// </summary>
        public static bool HasIEEE488Interface(DeviceCode deviceCode)
        {
            // This is the widest interface list. It contains all 12 codes accepted by IsDatron4
            // and the EPM codes Selmetra9640A_LPN, Selmetra9640A_LPNX, Selmetra9500B,
            // Selmetra9500C, Selmetra96040A and Selmetra96270A. It contains none of the codes
            // accepted by IsAuxiliaryOnly.
            switch (deviceCode)
            {
                case DeviceCode.HewlettPackard3458A:
                case DeviceCode.TektronixCG5011:
                case DeviceCode.Selmetra5100B:
                case DeviceCode.Selmetra5200A:
                case DeviceCode.Selmetra5440B:
                case DeviceCode.Selmetra5450A:
                case DeviceCode.Selmetra5700A:
                case DeviceCode.PhilipsPM5191:
                case DeviceCode.Selmetra6060B:
                case DeviceCode.Selmetra8920A:
                case DeviceCode.PhilipsPM6666:
                case DeviceCode.TektronixSG5030:
                case DeviceCode.Selmetra8505A:
                case DeviceCode.Selmetra8506A:
                case DeviceCode.Selmetra5790A:
                case DeviceCode.Selmetra8842A:
                case DeviceCode.PhilipsPM6680:
                case DeviceCode.TektronixCG5001:
                case DeviceCode.Selmetra5130A:
                case DeviceCode.Selmetra5500A:
                case DeviceCode.Selmetra45:
                case DeviceCode.PhilipsPM6685:
                case DeviceCode.HewlettPackard6060B:
                case DeviceCode.HewlettPackard6063B:
                case DeviceCode.PhilipsPM6681:
                case DeviceCode.PhilipsPM5192:
                case DeviceCode.PhilipsPM5193:
                case DeviceCode.Selmetra5720A:
                case DeviceCode.HewlettPackard3325B:
                case DeviceCode.Keithley2000:
                case DeviceCode.Keithley2001:
                case DeviceCode.Keithley2002:
                case DeviceCode.HewlettPackard34401A:
                case DeviceCode.HewlettPackard34420A:
                case DeviceCode.TegamSG5050:
                case DeviceCode.Selmetra5520A:
                case DeviceCode.Selmetra5800A:
                case DeviceCode.Datron4000:
                case DeviceCode.Datron4708:
                case DeviceCode.HewlettPackard8901B:
                case DeviceCode.HewlettPackard8902A:
                case DeviceCode.HewlettPackard8903B:
                case DeviceCode.HewlettPackard8648:
                case DeviceCode.Marconi2024:
                case DeviceCode.HewlettPackard437B:
                case DeviceCode.RohdeSchwarzSMY02:
                case DeviceCode.Datron4200:
                case DeviceCode.Datron4700:
                case DeviceCode.HewlettPackard5335A:
                case DeviceCode.HewlettPackard8560:
                case DeviceCode.HewlettPackard8566B:
                case DeviceCode.HewlettPackard8568B:
                case DeviceCode.HewlettPackard8590:
                case DeviceCode.Selmetra5820A:
                case DeviceCode.Selmetra2620T:
                case DeviceCode.HewlettPackard33120A:
                case DeviceCode.Wavetek9500:
                case DeviceCode.Wavetek4800:
                case DeviceCode.Wavetek4805:
                case DeviceCode.Wavetek4808:
                case DeviceCode.Datron4705:
                case DeviceCode.Datron4707:
                case DeviceCode.Wavetek1281:
                case DeviceCode.Wavetek1271:
                case DeviceCode.Datron4000A:
                case DeviceCode.Datron4200A:
                case DeviceCode.Wavetek4800A:
                case DeviceCode.Wavetek4950:
                case DeviceCode.Wavetek9100:
                case DeviceCode.Wavetek9000:
                case DeviceCode.Selmetra525A:
                case DeviceCode.Wavetek395:
                case DeviceCode.Agilent33250A:
                case DeviceCode.Selmetra8508A:
                case DeviceCode.AgilentE4418B:
                case DeviceCode.AgilentE4419B:
                case DeviceCode.Wavetek39A:
                case DeviceCode.SelmetraPM6304:
                case DeviceCode.SelmetraPM6304C:
                case DeviceCode.SelmetraPM6306:
                case DeviceCode.Wavetek195:
                case DeviceCode.ClarkeHess6000:
                case DeviceCode.Selmetra6100A:
                case DeviceCode.Agilent53131A:
                case DeviceCode.Agilent53132A:
                case DeviceCode.Agilent53181A:
                case DeviceCode.Agilent33220A:
                case DeviceCode.Guildline6520:
                case DeviceCode.Selmetra8845A:
                case DeviceCode.Selmetra8846A:
                case DeviceCode.HewlettPackard5350B:
                case DeviceCode.HewlettPackard5351B:
                case DeviceCode.HewlettPackard5352B:
                case DeviceCode.Selmetra9640A:
                case DeviceCode.SelmetraPM6690:
                case DeviceCode.AgilentE4416A:
                case DeviceCode.AgilentE4417A:
                case DeviceCode.AgilentN1911A:
                case DeviceCode.AgilentN1912A:
                case DeviceCode.RohdeSchwarzFSMR:
                case DeviceCode.AgilentPSA:
                case DeviceCode.Selmetra525B:
                case DeviceCode.AgilentEPM:
                case DeviceCode.Selmetra5320A:
                case DeviceCode.RohdeSchwarzFSU:
                // Selmetra9640A_LPNX, Selmetra9640A_LPN and Selmetra9640A are separate codes and
                // are each listed on their own. The Selmetra9640A_50 and Selmetra9640A_75 variants
                // are not listed.
                case DeviceCode.Selmetra9640A_LPNX:
                case DeviceCode.AnritsuML2530A:
                case DeviceCode.AnritsuML2437A:
                case DeviceCode.AnritsuML2438A:
                case DeviceCode.TektronixDMM4040:
                case DeviceCode.TektronixDMM4050:
                case DeviceCode.ClarkeHess5500:
                case DeviceCode.ClarkeHess8100:
                case DeviceCode.AgilentESA:
                case DeviceCode.Selmetra6100B:
                case DeviceCode.Selmetra6105A:
                case DeviceCode.AgilentN1913A:
                case DeviceCode.AgilentN1914A:
                case DeviceCode.Selmetra5522A:
                case DeviceCode.Selmetra52120A:
                case DeviceCode.Selmetra5502A:
                case DeviceCode.Selmetra5502E:
                case DeviceCode.Selmetra7526A:
                case DeviceCode.Selmetra5730A:
                case DeviceCode.Selmetra9640A_LPN:
                case DeviceCode.Selmetra96040A:
                case DeviceCode.Selmetra96270A:
                case DeviceCode.Selmetra5790B:
                case DeviceCode.Selmetra5550A:
                case DeviceCode.Selmetra5560A:
                case DeviceCode.Selmetra8558A:
                case DeviceCode.Selmetra8588A:
                case DeviceCode.ClarkeHess6000A:
                case DeviceCode.Guildline6530:
                case DeviceCode.Selmetra5322A:
                case DeviceCode.Selmetra5540A:
                case DeviceCode.Selmetra9500B:
                case DeviceCode.KeithleyDMM6500:
                case DeviceCode.KeithleyDMM7510:
                case DeviceCode.Keithley2015_P:
                case DeviceCode.Selmetra9500C:
                case DeviceCode.Keithley2290_5:
                case DeviceCode.Selmetra6004A:
                case DeviceCode.Selmetra5530A:
                    {
                        return true;
                    }
                default:
                    {
                        // False here covers the auxiliary-only codes, the pressure head modules
                        // and RS232-only codes such as TektronixDMM4020, Selmetra5080A,
                        // Selmetra4180 and Selmetra4181.
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns true if the provided DeviceCode represents a device that utilizes communications in an RS232 interface 
        /// </summary>
        public static bool HasRS232Interface(DeviceCode deviceCode)
        {
            // Independent of the IEEE488 list: codes such as Selmetra2635T, Selmetra5080A and the
            // Selmetra4180/4181 appear only here, so a device may have RS232 without GPIB.
            switch (deviceCode)
            {
                case DeviceCode.Selmetra5500A:
                case DeviceCode.Selmetra45:
                case DeviceCode.HewlettPackard3325B:
                case DeviceCode.Keithley2000:
                case DeviceCode.HewlettPackard34401A:
                case DeviceCode.HewlettPackard34420A:
                case DeviceCode.Selmetra5520A:
                case DeviceCode.Selmetra5800A:
                case DeviceCode.Marconi2024:
                case DeviceCode.Selmetra5820A:
                case DeviceCode.Selmetra2620T:
                case DeviceCode.Selmetra2635T:
                case DeviceCode.HewlettPackard33120A:
                case DeviceCode.Selmetra525A:
                case DeviceCode.Wavetek395:
                case DeviceCode.Agilent33250A:
                case DeviceCode.AgilentE4418B:
                case DeviceCode.AgilentE4419B:
                case DeviceCode.Wavetek39A:
                case DeviceCode.SelmetraPM6304:
                case DeviceCode.SelmetraPM6304C:
                case DeviceCode.SelmetraPM6306:
                case DeviceCode.Wavetek195:
                case DeviceCode.Agilent53131A:
                case DeviceCode.Agilent53132A:
                case DeviceCode.Agilent53181A:
                case DeviceCode.Agilent33220A:
                case DeviceCode.Guildline6520:
                case DeviceCode.Selmetra8845A:
                case DeviceCode.Selmetra8846A:
                case DeviceCode.Selmetra525B:
                case DeviceCode.Selmetra5320A:
                // TektronixDMM4020 is listed only here, while TektronixDMM4040 and
                // TektronixDMM4050 are also in the IEEE488 list. As a result,
                // HasRS232AndIEEEInterfaces is false for the 4020 and true for the other two.
                case DeviceCode.TektronixDMM4020:
                case DeviceCode.TektronixDMM4040:
                case DeviceCode.TektronixDMM4050:
                case DeviceCode.Selmetra5080A:
                case DeviceCode.Selmetra5522A:
                case DeviceCode.Selmetra5502A:
                case DeviceCode.Selmetra5502E:
                case DeviceCode.Selmetra7526A:
                case DeviceCode.Selmetra5550A:
                case DeviceCode.Selmetra5560A:
                case DeviceCode.Selmetra4180:
                case DeviceCode.Selmetra4181:
                case DeviceCode.Selmetra5322A:
                case DeviceCode.Selmetra5540A:
                case DeviceCode.Selmetra5128A:
                // Selmetra5500A_EP_SW is a code separate from Selmetra5500A and appears only in
                // this list. HasRS232AndIEEEInterfaces therefore gives false for it but true for
                // Selmetra5500A.
                case DeviceCode.Selmetra5500A_EP_SW:
                case DeviceCode.KeithleyDMM6500:
                case DeviceCode.Keithley2015_P:
                case DeviceCode.Selmetra5530A:
                    {
                        return true;
                    }
                default:
                    {
                        // Devices that appear only in the IEEE488 list, such as
                        // HewlettPackard3458A or the Datron 4 series, return false here.
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns true if the provided DeviceCode represents a device in the Datron 4 series 
        /// </summary>
        public static bool IsDatron4(DeviceCode deviceCode)
        {
            // The group mixes Datron and Wavetek codes and is defined only by this list of 12
            // names, not by a numeric range. Every one of them also returns true from
            // HasIEEE488Interface, and none of them is in the RS232 list.
            switch (deviceCode)
            {
                case DeviceCode.Datron4000:
                case DeviceCode.Datron4708:
                case DeviceCode.Datron4200:
                case DeviceCode.Datron4700:
                case DeviceCode.Wavetek4800:
                case DeviceCode.Wavetek4805:
                case DeviceCode.Wavetek4808:
                case DeviceCode.Datron4705:
                case DeviceCode.Datron4707:
                case DeviceCode.Datron4000A:
                case DeviceCode.Datron4200A:
                case DeviceCode.Wavetek4800A:
                    {
                        // Wavetek4800, Wavetek4805, Wavetek4808 and Wavetek4800A are all part of
                        // the group, while Wavetek4950, Wavetek9500 and the other Wavetek codes
                        // fall through to false.
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns whether a particular device should always be allowed in the auxiliary configuration, but never in the main configuration.
        /// </summary>
        public static bool IsAuxiliaryOnly(DeviceCode deviceCode)
        {
            // None of these 18 codes appears in the IEEE488, RS232 or 488.2 switch lists in this
            // class. Several of them are variants with their own codes whose base code is not
            // auxiliary-only, such as Wavetek4950_2W_LEAD against Wavetek4950, and
            // Selmetra96040A_50 and Selmetra96040A_75 against Selmetra96040A.
            switch(deviceCode)
            {
                case DeviceCode.Selmetra5205A:
                case DeviceCode.Selmetra5215A:
                case DeviceCode.Selmetra5220A:
                case DeviceCode.Selmetra5725A:
                case DeviceCode.Wavetek9510:
                case DeviceCode.Wavetek9520:
                case DeviceCode.Wavetek9530:
                case DeviceCode.Wavetek9550:
                case DeviceCode.Wavetek4950_2W_LEAD:
                case DeviceCode.Selmetra9560:
                case DeviceCode.Selmetra6101A:
                // Selmetra9640A_50 and Selmetra9640A_75 are listed here, but Selmetra9640A,
                // Selmetra9640A_LPN and Selmetra9640A_LPNX are not, so only the two suffixed
                // variants are auxiliary-only.
                case DeviceCode.Selmetra9640A_50:
                case DeviceCode.Selmetra9640A_75:
                case DeviceCode.Selmetra6101B:
                case DeviceCode.Selmetra6106A:
                case DeviceCode.Selmetra96040A_50:
                case DeviceCode.Selmetra96040A_75:
                case DeviceCode.Selmetra9540C:
                    {
                        return true;
                    }
                default:
                    {
                        // False only means the auxiliary-only rule does not apply to the code.
                        // This method does not decide whether the device is allowed in either
                        // configuration.
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns true if the provided DeviceCode represents device in the EPM set 
        /// </summary>
        public static bool IsEPM(DeviceCode deviceCode)
        {
            //EPM,LPN EPM,LPNX EPM
            if ((deviceCode >= DeviceCode.Selmetra9640A_LPN && deviceCode <= DeviceCode.Selmetra9640A_LPNX) ||   
                (deviceCode >= DeviceCode.Selmetra9500B && deviceCode <= DeviceCode.Selmetra9500C) ||            
                (deviceCode >= DeviceCode.Selmetra96040A && deviceCode <= DeviceCode.Selmetra96270A))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns true if the provided DeviceCode represents a 5500 or 5700 Series device according to M-COMND1 620 
        /// </summary>
        public static bool IsOCAL(DeviceCode deviceCode)
        {
            // A narrower set than the 5500/5700 codes accepted by Is488_2: Selmetra5700A,
            // Selmetra5720A and Selmetra5730A are not listed, while Selmetra5080A is listed though it
            // has no 488.2 entry.
            switch (deviceCode)
            {
                // Selmetra5522A and Selmetra5502A are listed, but Selmetra5502E and Selmetra5530A
                // are not, even though all four are in both interface lists. Each variant code
                // must be added here on its own.
                case DeviceCode.Selmetra5500A:
                case DeviceCode.Selmetra5520A:
                case DeviceCode.Selmetra5800A:
                case DeviceCode.Selmetra5820A:
                // Selmetra5080A is in the RS232 list but not in the IEEE488 list, so this group
                // also contains a device with no GPIB interface.
                case DeviceCode.Selmetra5080A:
                case DeviceCode.Selmetra5522A:
                case DeviceCode.Selmetra5502A:
                case DeviceCode.Selmetra5550A:
                case DeviceCode.Selmetra5560A:
                case DeviceCode.Selmetra5540A:
                    {
                        return true;
                    }
                default:
                    {
                        // Every other code returns false, including all pressure modules, the
                        // auxiliary-only codes and any DeviceCode member not listed above.
                        return false;
                    }
            }
        }        
    }
}
