/*
 * Classifies instrument codes with three independent predicates. Each is a switch over DeviceCode
 * in which stacked case labels fall through to a shared return. IsEnabled is the only one that
 * reads configuration: seven codes ask the MetcalConfigurationManager singleton by a text key, a
 * long run of codes returns true outright, and everything else is false. IsNVI and IsSCPI are
 * fixed lookups with no state, so their answers depend only on the code passed in. The three lists
 * overlap freely, and none of the methods calls another, so no call order is required. For
 * example, KeithleyDMM6500 is keyed, NVI and SCPI at once, while Selmetra6004A is keyed but
 * neither NVI nor SCPI.
 */
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Configuration;

namespace Selmetra.Calibration.Metcal.Instruments.Helpers
{
    public static partial class DeviceHelper
    {
        /// <summary>
        ///  Device is marked as enabled or not for the current license/build type
        /// </summary>
        public static bool IsEnabled(DeviceCode deviceCode)
        {
            // Fetched once before the switch and shared by the seven keyed cases, so it is read on
            // every call, even for codes whose answer turns out to be a constant.
            MetcalConfigurationManager configuration = MetcalConfigurationManager.Instance;

            // C# rejects duplicate case labels in one switch, so each code can sit in only one
            // place here: it is keyed, unconditionally true or defaulted to false, never two of
            // these.
            switch (deviceCode)
            {
                // For these seven codes the answer is whatever IsDevSupportEnabledForKey returns
                // for the literal key. The key is typed by hand and not derived from the enum
                // name. For example, Keithley2015_P looks up "Keithley 2015-P", with a space and a
                // hyphen where the member name has an underscore. Renaming an enum member
                // therefore leaves the lookup unchanged, while editing the text changes which
                // configuration entry is read.
                case DeviceCode.KeithleyDMM6500: return configuration.IsDevSupportEnabledForKey("Keithley DMM6500");
                case DeviceCode.Selmetra6004A: return configuration.IsDevSupportEnabledForKey("Selmetra 6004A");
                case DeviceCode.Guildline6530: return configuration.IsDevSupportEnabledForKey("Guildline 6530");
                case DeviceCode.Keithley2015_P: return configuration.IsDevSupportEnabledForKey("Keithley 2015-P");
                case DeviceCode.Keithley2290_5: return configuration.IsDevSupportEnabledForKey("Keithley 2290-5");
                case DeviceCode.RohdeSchwarzFSMR: return configuration.IsDevSupportEnabledForKey("Rohde & Schwarz FSMR");
                case DeviceCode.RohdeSchwarzFSU: return configuration.IsDevSupportEnabledForKey("Rohde & Schwarz FSU");
                //technically these devices don't require a key to be enabled
                case DeviceCode.HewlettPackard3458A:
                // These empty labels all fall through to the single return true below, so every
                // code from here down to Selmetra5530A is enabled whatever the configuration
                // holds. Enabling another code unconditionally means adding one more label to this
                // run, not a new return.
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
                case DeviceCode.Datron4600:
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
                case DeviceCode.Selmetra2635T:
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
                case DeviceCode.AgilentPSA:
                case DeviceCode.Selmetra525B:
                case DeviceCode.AgilentN5531S:
                case DeviceCode.Selmetra5320A:
                case DeviceCode.Selmetra9640A_LPNX:
                case DeviceCode.AnritsuML2530A:
                case DeviceCode.AnritsuML2437A:
                case DeviceCode.AnritsuML2438A:
                case DeviceCode.TektronixDMM4020:
                case DeviceCode.TektronixDMM4040:
                case DeviceCode.TektronixDMM4050:
                case DeviceCode.ClarkeHess5500:
                case DeviceCode.ClarkeHess8100:
                case DeviceCode.Selmetra5080A:
                case DeviceCode.AgilentESA:
                case DeviceCode.Selmetra6100B:
                case DeviceCode.Selmetra6105A:
                case DeviceCode.AgilentN1913A:
                case DeviceCode.AgilentN1914A:
                case DeviceCode.Selmetra5522A:
                case DeviceCode.HewlettPackardEPM_441A:
                case DeviceCode.HewlettPackardEPM_442A:
                case DeviceCode.HewlettPackardE4418A:
                case DeviceCode.HewlettPackardE4419A:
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
                case DeviceCode.Selmetra4180:
                case DeviceCode.Selmetra4181:
                case DeviceCode.Selmetra5322A:
                case DeviceCode.Selmetra5540A:
                case DeviceCode.Selmetra5128A:
                case DeviceCode.Selmetra9500B:
                // KeithleyDMM7510 needs no key, although KeithleyDMM6500 is gated on one and both
                // are listed by IsNVI and IsSCPI alike. Those two classifications therefore play
                // no part in deciding which group a code belongs to here.
                case DeviceCode.KeithleyDMM7510:
                case DeviceCode.Selmetra9500C:
                case DeviceCode.Selmetra5530A:
                    // Some codes that IsNVI or IsSCPI accept are absent from both groups above,
                    // for example Selmetra6101A, Selmetra6101B, Selmetra6106A, AgilentE4416A and
                    // AgilentE4417A, so they report false here while still classified by the other
                    // methods.
                    return true;
                // Any code not named above lands here, including an integer cast to DeviceCode
                // that matches no member, or a new member that has not been added to either group,
                // and it reports disabled.
                default: return false;
            }
        }

        /// <summary>
        ///  Device is using and NVI driver instead of MDA upload strings
        /// </summary>
        public static bool IsNVI(DeviceCode deviceCode)
        {
            // A fixed membership test with no configuration lookup, so a given code always gets
            // the same answer. True here does not imply enabled. RohdeSchwarzFSMR,
            // RohdeSchwarzFSU, KeithleyDMM6500, Keithley2015_P and Keithley2290_5 are listed, but
            // they pass IsEnabled only when their configuration key is on.
            switch (deviceCode)
            {
                case DeviceCode.AgilentE4418B:
                case DeviceCode.AgilentE4419B:
                case DeviceCode.Selmetra6100A:
                // Selmetra6101A, Selmetra6101B and Selmetra6106A appear only in this list among the
                // three, so callers that check IsEnabled first will not reach them.
                case DeviceCode.Selmetra6101A:
                case DeviceCode.Selmetra9640A:
                case DeviceCode.RohdeSchwarzFSMR:
                case DeviceCode.AgilentPSA:
                // AgilentN5531S, along with ClarkeHess5500, ClarkeHess8100 and Selmetra5080A
                // further down, is NVI but absent from the IsSCPI list, so these two flags cannot
                // be derived from each other.
                case DeviceCode.AgilentN5531S:
                case DeviceCode.Selmetra5320A:
                case DeviceCode.RohdeSchwarzFSU:
                case DeviceCode.Selmetra9640A_LPNX:
                case DeviceCode.AnritsuML2530A:
                case DeviceCode.AnritsuML2437A:
                case DeviceCode.AnritsuML2438A:
                case DeviceCode.ClarkeHess5500:
                case DeviceCode.ClarkeHess8100:
                case DeviceCode.Selmetra5080A:
                case DeviceCode.AgilentESA:
                case DeviceCode.Selmetra6100B:
                case DeviceCode.Selmetra6101B:
                case DeviceCode.Selmetra6105A:
                case DeviceCode.Selmetra6106A:
                case DeviceCode.AgilentN1913A:
                case DeviceCode.AgilentN1914A:
                case DeviceCode.Selmetra5522A:
                case DeviceCode.HewlettPackardEPM_441A:
                case DeviceCode.HewlettPackardEPM_442A:
                case DeviceCode.HewlettPackardE4418A:
                case DeviceCode.HewlettPackardE4419A:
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
                case DeviceCode.Selmetra4180:
                case DeviceCode.Selmetra4181:
                case DeviceCode.Selmetra5322A:
                case DeviceCode.Selmetra5540A:
                case DeviceCode.Selmetra5128A:
                case DeviceCode.Selmetra9500B:
                case DeviceCode.KeithleyDMM6500:
                case DeviceCode.KeithleyDMM7510:
                case DeviceCode.Keithley2015_P:
                case DeviceCode.Selmetra9500C:
                // Keithley2290_5 is keyed and NVI, but unlike Keithley2015_P two lines above, it
                // is not in the IsSCPI list.
                case DeviceCode.Keithley2290_5:
                case DeviceCode.Selmetra5530A:
                    return true;
                // Every other code is treated as not NVI. That includes HewlettPackard3458A and
                // many others that IsEnabled accepts without a key.
                default:
                    return false;
            }
        }

        /// <summary>
        ///  Device uses SCPI MDA profile (or inherits from it)
        /// </summary>
        public static bool IsSCPI(DeviceCode deviceCode)
        {
            // Like IsNVI, this is a fixed table with no configuration access, so a code listed
            // here may still report false from IsEnabled.
            switch (deviceCode)
            {

                // A device can be both SCPI and NVI, for example AgilentE4418B or Selmetra9640A, so
                // this flag describes the command profile and not how the device is driven.
                case DeviceCode.PhilipsPM6680:
                case DeviceCode.PhilipsPM6685:
                case DeviceCode.HewlettPackard6060B:
                case DeviceCode.HewlettPackard6063B:
                case DeviceCode.PhilipsPM6681:
                case DeviceCode.Keithley2000:
                case DeviceCode.Keithley2001:
                case DeviceCode.Keithley2002:
                case DeviceCode.HewlettPackard34401A:
                case DeviceCode.HewlettPackard34420A:
                case DeviceCode.HewlettPackard8648:
                case DeviceCode.HewlettPackard33120A:
                case DeviceCode.Wavetek9500:
                case DeviceCode.Wavetek9100:
                case DeviceCode.Wavetek9000:
                case DeviceCode.Agilent33250A:
                case DeviceCode.AgilentE4418B:
                case DeviceCode.AgilentE4419B:
                case DeviceCode.Selmetra6100A:
                case DeviceCode.Agilent53131A:
                case DeviceCode.Agilent53132A:
                case DeviceCode.Agilent53181A:
                case DeviceCode.Agilent33220A:
                case DeviceCode.Selmetra8845A:
                case DeviceCode.Selmetra8846A:
                case DeviceCode.Selmetra9640A:
                case DeviceCode.SelmetraPM6690:
                case DeviceCode.AgilentE4416A:
                case DeviceCode.AgilentE4417A:
                case DeviceCode.RohdeSchwarzFSMR:
                case DeviceCode.AgilentPSA:
                case DeviceCode.Selmetra5320A:
                case DeviceCode.RohdeSchwarzFSU:
                case DeviceCode.Selmetra9640A_LPNX:
                // TektronixDMM4040 and TektronixDMM4050 are listed, but TektronixDMM4020, which
                // IsEnabled accepts unconditionally, is not, so it reports false here.
                case DeviceCode.TektronixDMM4040:
                case DeviceCode.TektronixDMM4050:
                case DeviceCode.AgilentESA:
                case DeviceCode.Selmetra6100B:
                case DeviceCode.Selmetra6105A:
                case DeviceCode.AgilentN1913A:
                case DeviceCode.AgilentN1914A:
                case DeviceCode.HewlettPackardEPM_441A:
                case DeviceCode.HewlettPackardEPM_442A:
                case DeviceCode.HewlettPackardE4418A:
                case DeviceCode.HewlettPackardE4419A:
                case DeviceCode.Selmetra52120A:
                case DeviceCode.Selmetra9640A_LPN:
                case DeviceCode.Selmetra96040A:
                case DeviceCode.Selmetra96270A:
                case DeviceCode.Selmetra8558A:
                case DeviceCode.Selmetra8588A:
                // Guildline6530 is SCPI and keyed in IsEnabled but is not NVI. Guildline6520,
                // enabled without a key, appears in neither this list nor IsNVI.
                case DeviceCode.Guildline6530:
                case DeviceCode.Selmetra5322A:
                case DeviceCode.Selmetra9500B:
                // These three Keithley codes are SCPI and also NVI, whereas the older
                // Keithley2000, Keithley2001 and Keithley2002 near the top are SCPI only.
                case DeviceCode.KeithleyDMM6500:
                case DeviceCode.KeithleyDMM7510:
                case DeviceCode.Keithley2015_P:
                case DeviceCode.Selmetra9500C:
                    return true;
                // Any unlisted code is not SCPI, for example Selmetra6004A or an integer cast to
                // DeviceCode that names no member.
                default: return false;
            }
        }
    }
}
