using Selmetra.Calibration.Metcal.Configuration.Helpers;
using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal.Configuration.Enums
{
    /// <summary>
    /// Each member maps one INI setting through its Configuration attribute, and that attribute is
    /// the single source for its key, section, value type, validator, allowed values, default and
    /// length limit. Lookups that go by key alone are not enough: "mode" is declared twice, once
    /// under RunTime and once under TestRun, with different defaults ("real" and "demo"). Only the
    /// pair of key and section identifies a member.
    /// </summary>
    public enum MetcalIniKey
    {
        /// <summary>
        /// Key: acc_check, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("acc_check", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        AccuracyCheck,

        /// <summary>
        /// Key: accdir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("accdir", MetcalIniSection.Startup, typeof(string), false, false, "ValidateDirectory", "", false, "", -1, true, true, false)]
        AccuracyDirectory,

        /// <summary>
        /// Key: acc_conflict, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Error,0], [Shortest,1], [Longest,2]
        /// </summary>
        [Attributes.Configuration("acc_conflict", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, Error:0, 1, Shortest:1, 2, Longest:2", false, "0", -1, false, true, false)]
        AccuracyFileIntervalConflict,

        /// <summary>
        /// Key: acc_overlap, Type: double, Section: Startup
        /// Range: (0.0 - 100.0)
        /// </summary>
        [Attributes.Configuration("acc_overlap", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "0.0 - 100.0", false, "10.0", -1, false, true, false)]
        AccuracyOverlap,

        /// <summary>
        /// Key: accfdir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("accfdir", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, true, false)]
        AccuracyPrimaryDirectory,

        /// <summary>
        /// Key: acc_range_overlap, Type: double, Section: Startup
        /// Range: (0.0 - 100.0)
        /// </summary>
        [Attributes.Configuration("acc_range_overlap", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "0.0 - 100.0", false, "10.0", -1, false, true, false)]
        AccuracyRangeOverlap,

        /// <summary>
        /// Key: MaxSafePeakACV, Type: double, Section: Startup
        /// Range: (10.0 - 42.4)
        /// </summary>
        [Attributes.Configuration("MaxSafePeakACV", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "10.0 - 42.4", false, "42.4", -1, false, true, false)]
        ACPeakVoltageSafetyThreshold,

        /// <summary>
        /// Key: AdjustmentThreshold, Type: double, Section: Startup
        /// Range: (0.0 - 1000.0)
        /// </summary>
        [Attributes.Configuration("AdjustmentThreshold", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "0.0 - 1000.0", false, "70.0", -1, false, true, false)]
        AdjustmentThreshold,

        /// <summary>
        /// Key: N5532A-504, Type: FrequencyRange, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("N5532A-504", MetcalIniSection.Startup, typeof(FrequencyRange), true, false, "ValidatePowerSensorSettings", "", false, "", -1, false, true, false)]
        AgilentN5532A_504_FrequencyRange,

        /// <summary>
        /// Key: N5532A-518, Type: FrequencyRange, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("N5532A-518", MetcalIniSection.Startup, typeof(FrequencyRange), true, false, "ValidatePowerSensorSettings", "", false, "", -1, false, true, false)]
        AgilentN5532A_518_FrequencyRange,

        /// <summary>
        /// Key: N5532A-526, Type: FrequencyRange, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("N5532A-526", MetcalIniSection.Startup, typeof(FrequencyRange), true, false, "ValidatePowerSensorSettings", "", false, "", -1, false, true, false)]
        AgilentN5532A_526_FrequencyRange,

        /// <summary>
        /// Key: N5532A-550, Type: FrequencyRange, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("N5532A-550", MetcalIniSection.Startup, typeof(FrequencyRange), true, false, "ValidatePowerSensorSettings", "", false, "", -1, false, true, false)]
        AgilentN5532A_550_FrequencyRange,

        /// <summary>
        /// Key: ask_c_default, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [+,1], [-,0], [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ask_c_default", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "+:1, -:0, 1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        AskFlagCDefault,

        /// <summary>
        /// Key: ask_p_memc_memcx, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [+,1], [-,0], [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ask_p_memc_memcx", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "+:1, -:0, 1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        AskFlagPForMemcAndMemcx,

        /// <summary>
        /// Key: ask_x_default, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [+,1], [-,0], [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ask_x_default", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "+:1, -:0, 1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        AskFlagXDefault,

        /// <summary>
        /// Key: ask_z_default, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [+,1], [-,0], [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ask_z_default", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "+:1, -:0, 1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        AskFlagZDefault,

        /// <summary>
        /// Key: ConnDisconn, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ConnDisconn", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, false, false)]
        AutoConnectReplaceToWithFrom,

        /// <summary>
        /// Key: auto_author, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("auto_author", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        AutoInsertCurrentUserAsAuthor,

        /// <summary>
        /// Key: startup_login_pw, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("startup_login_pw", MetcalIniSection.Startup, typeof(string), true, false, null, null, false, "", -1, false, false, false)]
        AutoLoginPassword,

        /// <summary>
        /// Key: startup_login_user, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("startup_login_user", MetcalIniSection.Startup, typeof(string), true, false, null, null, false, "", -1, false, false, false)]
        AutoLoginUser,

        /// <summary>
        /// Key: braceempty, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("braceempty", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        BraceEmpty,

        /// <summary>
        /// Key: braceeval, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("braceeval", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        BraceEvaluation,

        /// <summary>
        /// Key: ClearStandardUsed, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ClearStandardUsed", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        ClearMarksUserInstrumentAsUsed,

        /// <summary>
        /// Key: conf, Type: double, Section: Startup
        /// Range: (0.0 - 4.0)
        /// </summary>
        [Attributes.Configuration("conf", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "0.0 - 4.0", false, "DBL_MAX", -1, false, false, false)]
        Confidence,

        /// <summary>
        /// Key: configfiles, Type: string, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [none], [keeplocal]
        /// </summary>
        [Attributes.Configuration("configfiles", MetcalIniSection.Startup, typeof(string), true, false, "ValidateConstraints", "none, keeplocal", false, "none", -1, false, false, false)]
        ConfigurationFilesHandling,

        /// <summary>
        /// Key: cor_exact, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("cor_exact", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        CorrectionExactMatch,

        /// <summary>
        /// Key: correctdir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("correctdir", MetcalIniSection.Startup, typeof(string), false, true, "ValidateDirectory", "", false, "", -1, true, true, false)]
        CorrectionFilesDirectory,

        /// <summary>
        /// Key: cortemplates, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("cortemplates", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, true, false, false)]
        CorrectionTemplatesDirectory,

        /// <summary>
        /// Key: cov_fac, Type: double, Section: Startup
        /// Range: (0.0 - 4.0)
        /// </summary>
        [Attributes.Configuration("cov_fac", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "0.0 - 4.0", false, "DBL_MAX", -1, false, false, false)]
        CoverageFactor,

        /// <summary>
        /// Key: 4xxx_clr_sdc, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("4xxx_clr_sdc", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        Datron4xxx_SrqSdc,

        /// <summary>
        /// Key: MaxSafeDCV, Type: double, Section: Startup
        /// Range: (10.0 - 60.0)
        /// </summary>
        [Attributes.Configuration("MaxSafeDCV", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "10.0 - 60.0", false, "60.0", -1, false, true, false)]
        DCVoltageSafetyThreshold,

        /// <summary>
        /// Key: port, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("port", MetcalIniSection.Startup, typeof(string), false, true, "ValidateCOMPort", "", false, "none", -1, false, true, false)]
        DefaultRs232Port,

        /// <summary>
        /// Key: dtr_disable, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("dtr_disable", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        DisableDtr,

        /// <summary>
        /// Key: uconf, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [68.27%,1], [1s,1], [1sigma,1], [90%,2], [90.0%,2], [90.00%,2], [95%,3], [95.0%,3], [95.00%,3], [95.45%,4], [2s,4], [2sigma,4], [99%,5], [99.0%,5], [99.00%,5], [99.73%,6], [3s,6], [3sigma,6], [*,0]
        /// </summary>
        [Attributes.Configuration("uconf", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, 68.27%:1, 1s:1, 1sigma:1, 2, 90%:2, 90.0%:2, 90.00%:2, 3, 95%:3, 95.0%:3, 95.00%:3, 4, 95.45%:4, 2s:4, 2sigma:4, 5, 99%:5, 99.0%:5, 99.00%:5, 6, 99.73%:6, 3s:6, 3sigma:6, *:0", false, "0", -1, false, true, false)]
        DutConfidence,

        /// <summary>
        /// Key: ib_dma, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ib_dma", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        EnableDmaTransfers,

        /// <summary>
        /// Key: epsfactor, Type: double, Section: Startup
        /// Range: (0.0000000000000001 - 0.00001)
        /// </summary>
        [Attributes.Configuration("epsfactor", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "0.0000000000000001 - 0.00001", false, "1.0e-11", -1, false, false, false)]
        EpsilonFactor,

        /// <summary>
        /// Key: DOS_sc_eval, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("DOS_sc_eval", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        EvaluateSpecialConstructionsInDosDose,

        /// <summary>
        /// Key: fail_prompt, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("fail_prompt", MetcalIniSection.Startup, typeof(string), false, true, null, null, false, "", -1, false, true, false)]
        FailPrompt,

        /// <summary>
        /// Key: FindListenDelay, Type: int, Section: Startup
        /// Range: (0 - 10000)
        /// </summary>
        [Attributes.Configuration("FindListenDelay", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0 - 10000", false, "0", -1, false, true, false)]
        FindListenDelay,

        /// <summary>
        /// Key: 525A_488, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("525A_488", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        Selmetra525A_488,

        /// <summary>
        /// Key: 525A_488_iterm, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [10;LF,10], [10.0;LF,10], [LF,10], [13;CR,13], [13.0;CR,13], [CR,13], [64;EOI,64], [64.0;EOI,64], [EOI,64]
        /// </summary>
        [Attributes.Configuration("525A_488_iterm", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "10, LF:10, 13, CR:13, 64, EOI:64", false, "64", -1, false, true, false)]
        Selmetra525A_488Terminator,

        /// <summary>
        /// Key: 525A_PressureTimeout, Type: double, Section: Startup
        /// Range: (10.0 - 600.0)
        /// </summary>
        [Attributes.Configuration("525A_PressureTimeout", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "10.0 - 600.0", false, "50.0", -1, false, true, false)]
        Selmetra525A_PressureTimeoutSeconds,

        /// <summary>
        /// Key: 57LFC, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("57LFC", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        Selmetra5700_SupportModel57LFC,

        /// <summary>
        /// Key: 792_dataDir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("792_dataDir", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, true, false)]
        Selmetra792_DataDirectory,

        /// <summary>
        /// Key: FreqRefAccMode, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("FreqRefAccMode", MetcalIniSection.Startup, typeof(string), true, true, null, null, true, "", -1, false, false, false)]
        FrequencyReferenceAccuracyMode,

        /// <summary>
        /// Key: FreqRefDevName, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("FreqRefDevName", MetcalIniSection.Startup, typeof(string), true, true, null, null, true, "", -1, false, false, false)]
        FrequencyReferenceDeviceName,

        /// <summary>
        /// Key: rifwifdir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("rifwifdir", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, true, true)]
        GeneralIniFileDirectory,

        /// <summary>
        /// Key: GoNoGo, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("GoNoGo", MetcalIniSection.Startup, typeof(string), true, false, null, null, false, "", -1, false, true, false)]
        GoNoGoTitleReplacement,

        /// <summary>
        /// Key: gb_init, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("gb_init", MetcalIniSection.Startup, typeof(string), true, true, "ValidateFile", "", false, "", -1, true, true, false)]
        GuardbandConfigurationFile,

        /// <summary>
        /// Key: gbf, Type: double, Section: Startup
        /// Range: (0.0 - 1000.0)
        /// </summary>
        [Attributes.Configuration("gbf", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "0.0 - 1000.0", false, "DBL_MAX", -1, false, true, false)]
        GuardbandFactor,

        /// <summary>
        /// Key: gb, Type: string, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [direct,1], [mu,2], [ntur,3], [off,4], [rds,5], [tsr,6], [tur,7], [*,0]
        /// </summary>
        [Attributes.Configuration("gb", MetcalIniSection.Startup, typeof(string), true, true, "ValidateConstraints", "0, 1, direct:1, 2, mu:2, 3, ntur:3, 4, off:4, 5, rds:5, 6, tsr:6, 7, tur:7, *:0", false, "", -1, false, true, false)]
        GuardbandMethod,

        /// <summary>
        /// Key: gb_mode, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [step,1], [interp,2], [*,0]
        /// </summary>
        [Attributes.Configuration("gb_mode", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, step:1, 2, interp:2, *:0", false, "0", -1, false, false, false)]
        GuardbandMode,

        /// <summary>
        /// Key: gb_overflow, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [disable,1], [disable_w,2], [limit,3], [limit_w,4], [*,0]
        /// </summary>
        [Attributes.Configuration("gb_overflow", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, disable:1, 2, disable_w:2, 3, limit:3, 4, limit_w:4, *:0", false, "0", -1, false, false, false)]
        GuardbandOverflow,

        /// <summary>
        /// Key: gb_pts, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [f,1], [p,2], [pf,3], [result,4], [*,0]
        /// </summary>
        [Attributes.Configuration("gb_pts", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, f:1, 2, p:2, 3, pf:3, 4, result:4, *:0", false, "0", -1, false, false, false)]
        GuardbandPostTestSummaryMode,

        /// <summary>
        /// Key: GB_RESULT, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [F,1], [I,2], [P,3], [PF,4], [PFI,5], [*,0]
        /// </summary>
        [Attributes.Configuration("GB_RESULT", MetcalIniSection.Startup, typeof(int), true, true, "ValidateConstraints", "0, 1, F:1, 2, I:2, 3, P:3, 4, PF:4, 5, PFI:5, *:0", false, "0", -1, false, true, false)]
        GuardbandResult,

        /// <summary>
        /// Key: gb_table, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("gb_table", MetcalIniSection.Startup, typeof(string), true, true, "ValidateFile", "", false, "", -1, true, true, false)]
        GuardbandTableFile,

        /// <summary>
        /// Key: gb_tol_err, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [spec,1], [gb_pass,2], [*,0]
        /// </summary>
        [Attributes.Configuration("gb_tol_err", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, spec:1, 2, gb_pass:2, *:0", false, "0", -1, false, false, false)]
        GuardbandToleranceError,

        /// <summary>
        /// Key: helpdir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("helpdir", MetcalIniSection.Startup, typeof(string), false, false, "ValidateDirectory", "", false, "", -1, true, true, false)]
        HelpDirectory,

        /// <summary>
        /// Key: pt_list_current, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("pt_list_current", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        HighlightStepInPostTestList,

        /// <summary>
        /// Key: HP34401_SDC, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("HP34401_SDC", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        HP34401A_SrqSdc,

        /// <summary>
        /// Key: HP34420_SDC, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("HP34420_SDC", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        HP34420A_SrqSdc,

        /// <summary>
        /// Key: 8901B_DAVL_Timeout, Type: double, Section: Startup
        /// Range: (60.0 - 1000.0)
        /// </summary>
        [Attributes.Configuration("8901B_DAVL_Timeout", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "60.0 - 1000.0", false, "60.0", -1, false, true, false)]
        HP8901_DataAvailableTimeoutSeconds,

        /// <summary>
        /// Key: HP8903, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [A,1], [B,2], [E,3]
        /// </summary>
        [Attributes.Configuration("HP8903", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "1, A:1, 2, B:2, 3, E:3", false, "2", -1, false, true, false)]
        HP8903_ModelSuffix,

        /// <summary>
        /// Key: ib_dmachan, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("ib_dmachan", MetcalIniSection.Startup, typeof(string), true, true, "ValidateIEEEDmaChannelSetting", "", false, "none", -1, false, false, false)]
        IEEEDmaChannels,

        /// <summary>
        /// Key: ieee_demo_prompt, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ieee_demo_prompt", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        IEEEDemoPrompt,

        /// <summary>
        /// Key: ib_ioaddr, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("ib_ioaddr", MetcalIniSection.Startup, typeof(string), true, true, "ValidateIEEEIoAddressSetting", "", false, "none", -1, false, false, false)]
        IEEEIoAddress,

        /// <summary>
        /// Key: ieee2_query_delay, Type: int, Section: Startup
        /// Range: (0 - 32767)
        /// </summary>
        [Attributes.Configuration("ieee2_query_delay", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0 - 32767", false, "20", -1, false, true, false)]
        IEEEQueryDelay,

        /// <summary>
        /// Key: in_cal_req, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("in_cal_req", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        InCalibrationRequired,

        /// <summary>
        /// Key: IncrementProjVer, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("IncrementProjVer", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        IncrementProjectVersion,

        /// <summary>
        /// Key: chunksize, Type: int, Section: Startup
        /// Range: (10 - 10000)
        /// </summary>
        [Attributes.Configuration("chunksize", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "10 - 10000", false, "100", -1, false, false, false)]
        InsertPointsChunkSize,

        /// <summary>
        /// Key: config, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("config", MetcalIniSection.Startup, typeof(string), false, false, "ValidateFile", "", false, "", -1, true, true, false)]
        InstrumentConfigurationFile,

        /// <summary>
        /// Key: RinfBase, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("RinfBase", MetcalIniSection.Startup, typeof(string), true, true, "", "", false, "", -1, false, false, false)]
        InstrumentInformationBaseFileName,

        /// <summary>
        /// Key: rinfdir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("rinfdir", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, true, false)]
        InstrumentInformationDirectory,

        /// <summary>
        /// Key: InstrTest, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [0,1], [deferred,1], [legacy,2], [standard,3], [*,0]
        /// </summary>
        [Attributes.Configuration("InstrTest", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, deferred:1, 2, legacy:2, 3, standard:3, *:0", false, "3", -1, false, false, false)]
        InstrumentTestMode,

        /// <summary>
        /// Key: kconf, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [68.27%,1], [1s,1], [1sigma,1], [90%,2], [90.0%,2], [90.00%,2], [95%,3], [95.0%,3], [95.00%,3], [95.45%,4], [2s,4], [2sigma,4], [99%,5], [99.0%,5], [99.00%,5], [99.73%,6], [3s,6], [3sigma,6], [*,0]
        /// </summary>
        [Attributes.Configuration("kconf", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, 68.27%:1, 1s:1, 1sigma:1, 2, 90%:2, 90.0%:2, 90.00%:2, 3, 95%:3, 95.0%:3, 95.00%:3, 4, 95.45%:4, 2s:4, 2sigma:4, 5, 99%:5, 99.0%:5, 99.00%:5, 6, 99.73%:6, 3s:6, 3sigma:6, *:0", false, "0", -1, false, false, false)]
        KConfidence,

        /// <summary>
        /// Key: K2000_SDC, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("K2000_SDC", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        Keithley2000_SrqSdc,

        /// <summary>
        /// Key: K200x_SDC, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("K200x_SDC", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        Keithley200x_SrqSdc,

        /// <summary>
        /// Key: LegacyRsltSortRemFix, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("LegacyRsltSortRemFix", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, false, false)]
        LegacyResultSortRemarksFix,

        /// <summary>
        /// Key: log_file_size_limit_bytes, Type: int, Section: Startup
        /// Range: (1048576 - 524288000)
        /// </summary>
        [Attributes.Configuration("log_file_size_limit_bytes", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "1048576 - 524288000", false, "104857600", -1, false, false, false)]
        LogFileSizeLimitBytes,

        /// <summary>
        /// Key: logging_age, Type: int, Section: Startup
        /// Range: (3 - 30)
        /// </summary>
        [Attributes.Configuration("logging_age", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "3 - 30", false, "7", -1, false, true, false)]
        LoggingAge,

        /// <summary>
        /// Key: logging_level, Type: string, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Detailed], [Normal], [Minimum]
        /// </summary>
        [Attributes.Configuration("logging_level", MetcalIniSection.Startup, typeof(string), true, false, "ValidateConstraints", "Detailed, Normal, Minimum", false, "Normal", -1, false, true, false)]
        LoggingLevel,

        /// <summary>
        /// Key: MathConvPrecision, Type: int, Section: Startup
        /// Range: (4 - 15)
        /// </summary>
        [Attributes.Configuration("MathConvPrecision", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "4 - 15", false, "13", -1, false, true, false)]
        MathConversionPrecision,

        /// <summary>
        /// Key: mathfiledir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("mathfiledir", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, true, true)]
        MathFileDirectory,

        /// <summary>
        /// Key: mu_init, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("mu_init", MetcalIniSection.Startup, typeof(string), true, true, "ValidateFile", "", false, "", -1, false, true, false)]
        MeasurementUncertaintyConfigurationFile,

        /// <summary>
        /// Key: mfile, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("mfile", MetcalIniSection.Startup, typeof(string), true, true, "ValidateFile", "", false, "", -1, false, false, false)]
        MeasurementUncertaintyFile,

        /// <summary>
        /// Key: mfile_format, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [DELIM,1], [DELIM-Q,2], [DELIM-S,3], [VERBOSE,4]
        /// </summary>
        [Attributes.Configuration("mfile_format", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "1, DELIM:1, 2, DELIM-Q:2, 3, DELIM-S:3, 4, VERBOSE:4", false, "1", -1, false, true, false)]
        MeasurementUncertaintyFileFormat,

        /// <summary>
        /// Key: measure_only, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("measure_only", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        MeasureOnly,

        /// <summary>
        /// Key: metconnect, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("metconnect", MetcalIniSection.Startup, typeof(string), true, false, null, null, false, "", -1, false, true, false)]
        MetConnectServerUrl,

        /// <summary>
        /// Key: vellavan, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("vellavan", MetcalIniSection.Startup, typeof(string), true, false, null, null, false, "", -1, false, true, false)]
        VellaVanServerUrl,

        /// <summary>
        /// Key: 9100_mfg, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("9100_mfg", MetcalIniSection.Startup, typeof(string), true, true, null, null, false, "", -1, false, true, false)]
        Model9100_Manufacturer,

        /// <summary>
        /// Key: 9100_ShowNearCalDue, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("9100_ShowNearCalDue", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        Model9100_NearCalibrationDueSrq,

        /// <summary>
        /// Key: 9100_ShowPastCalDue, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("9100_ShowPastCalDue", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        Model9100_PastCalibrationDueSrq,

        /// <summary>
        /// Key: 9500_mfg, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("9500_mfg", MetcalIniSection.Startup, typeof(string), true, true, null, null, false, "", -1, false, true, false)]
        Model9500_Manufacturer,

        /// <summary>
        /// Key: 9500_ShowNearCalDue, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("9500_ShowNearCalDue", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        Model9500_NearCalibrationDueSrq,

        /// <summary>
        /// Key: 9500_ShowPastCalDue, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("9500_ShowPastCalDue", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        Model9500_PastCalibrationDueSrq,

        /// <summary>
        /// Key: nmeas, Type: int, Section: Startup
        /// Range: (0 - 1,000;-1)
        /// </summary>
        [Attributes.Configuration("nmeas", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0 - 1000, -1", false, "-1", -1, false, true, false)]
        NumberOfMeasurements,

        /// <summary>
        /// Key: nthrow, Type: int, Section: Startup
        /// Range: (-1 - 100;-2)
        /// </summary>
        [Attributes.Configuration("nthrow", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "-1 - 100, -2", false, "-2", -1, false, true, false)]
        NumberOfMeasurementsToThrowAway,

        /// <summary>
        /// Key: nsd, Type: int, Section: Startup
        /// Range: (1 - 14;-1)
        /// </summary>
        [Attributes.Configuration("nsd", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "1 - 14, -1", false, "-1", -1, false, true, false)]
        NumberOfSignificantDigits,

        /// <summary>
        /// Key: TestRunNRegNSD, Type: int, Section: Startup
        /// Range: (4 - 15)
        /// </summary>
        [Attributes.Configuration("TestRunNRegNSD", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "4 - 15", false, "13", -1, false, true, false)]
        NumberOfSignificantDigitsTestRunNRegWindow,

        /// <summary>
        /// Key: oot_lim, Type: double, Section: Startup
        /// Range: (99.9 - 500)
        /// </summary>
        [Attributes.Configuration("oot_lim", MetcalIniSection.Startup, typeof(double), false, false, "ValidateConstraints", "99.9 - 500", false, "0.0", -1, false, true, false)]
        OutOfToleranceLimit,

        /// <summary>
        /// Key: accf_acc_rel, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("accf_acc_rel", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        PartialPathsRelativeToAccuracyDirectory,

        /// <summary>
        /// Key: pass100, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("pass100", MetcalIniSection.Startup, typeof(bool), false, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        PassAt100PercentTestTolerance,

        /// <summary>
        /// Key: pass_prompt, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("pass_prompt", MetcalIniSection.Startup, typeof(string), false, true, null, null, false, "", -1, false, true, false)]
        PassPrompt,

        /// <summary>
        /// Key: PM668x_SRQ_delay, Type: int, Section: Startup
        /// Range: (0 - 5,000)
        /// </summary>
        [Attributes.Configuration("PM668x_SRQ_delay", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0 - 5000", false, "0", -1, false, true, false)]
        PhilipsPM668X_SrqDelay,

        /// <summary>
        /// Key: PM668x_SDC, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PM668x_SDC", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        PhilipsPM668X_SrqSdc,

        /// <summary>
        /// Key: PM668x_V611, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PM668x_V611", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        PhilipsPM668X_UseV611Method,

        /// <summary>
        /// Key: picdir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("picdir", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, true, true, false)]
        PictureDirectory,

        /// <summary>
        /// Key: PTF_F45, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_F45", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_Selmetra45,

        /// <summary>
        /// Key: PTF_F5790A, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_F5790A", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_Selmetra5790A,

        /// <summary>
        /// Key: PTF_F8505A, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_F8505A", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_Selmetra8505A,

        /// <summary>
        /// Key: PTF_F8506A, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_F8506A", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_Selmetra8506A,

        /// <summary>
        /// Key: PTF_F8842A, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_F8842A", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_Selmetra8842A,

        /// <summary>
        /// Key: PTF_F8920A, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_F8920A", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_Selmetra8920A,

        /// <summary>
        /// Key: PTF_HP34401A, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_HP34401A", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_HP34401A,

        /// <summary>
        /// Key: PTF_HP34420A, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_HP34420A", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_HP34420A,

        /// <summary>
        /// Key: PTF_HP3458A, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_HP3458A", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_HP3458A,

        /// <summary>
        /// Key: PTF_K2000, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_K2000", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_Keithley2000,

        /// <summary>
        /// Key: PTF_K2001, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_K2001", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_Keithley2001,

        /// <summary>
        /// Key: PTF_K2002, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_K2002", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_Keithley2002,

        /// <summary>
        /// Key: PTF_PM6666, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("PTF_PM6666", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "0", -1, false, false, false)]
        PostTestFunction_PhilipsPM6666,

        /// <summary>
        /// Key: power_on_srq, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [0;ERROR,0], [ERROR,0], [1;PROMPT,1], [PROMPT,1], [2;CLEAR,2], [CLEAR,2]
        /// </summary>
        [Attributes.Configuration("power_on_srq", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, ERROR:0, 1, PROMPT:1, 2, CLEAR:2", false, "1", -1, false, true, false)]
        PowerOnSrq,

        /// <summary>
        /// Key: prompt, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("prompt", MetcalIniSection.Startup, typeof(string), false, true, null, null, false, "", -1, false, true, false)]
        PreTestPrompt,

        /// <summary>
        /// Key: procdir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("procdir", MetcalIniSection.Startup, typeof(string), true, false, "ValidateDirectory", "", false, "C:\\", -1, true, false, false)]
        ProcedureDirectory,

        /// <summary>
        /// Key: proc_date_format, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("proc_date_format", MetcalIniSection.Startup, typeof(string), true, false, null, null, false, "", -1, false, true, false)]
        ProcedureHeaderDateFormat,

        /// <summary>
        /// Key: ProcHdrDateTime, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ProcHdrDateTime", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        ProcedureHeaderIncludeTimeWithDate,

        /// <summary>
        /// Key: procedure_select_mode, Type: int, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("procedure_select_mode", MetcalIniSection.Startup, typeof(int), true, false, "ValidateProcedureSelectionMode", "", false, "0", -1, false, false, false)]
        ProcedureSelectionMode,

        /// <summary>
        /// Key: ptitle_l, Type: string, Section: Startup
        /// Range: MAX_ID_STR_LEN(256)
        /// </summary>
        [Attributes.Configuration("ptitle_l", MetcalIniSection.Startup, typeof(string), false, false, null, null, false, "", 256, false, true, false)]
        ProcedureTitleLeft,

        /// <summary>
        /// Key: ptitle_r, Type: string, Section: Startup
        /// Range: MAX_ID_STR_LEN(256)
        /// </summary>
        [Attributes.Configuration("ptitle_r", MetcalIniSection.Startup, typeof(string), false, false, null, null, false, "", 256, false, true, false)]
        ProcedureTitleRight,

        /// <summary>
        /// Key: pxedir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("pxedir", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, true, false)]
        PxeDirectory,

        /// <summary>
        /// Key: RefAccFactor, Type: double, Section: Startup
        /// Range: (0.00000000000000000001 - 0.000001)
        /// </summary>
        [Attributes.Configuration("RefAccFactor", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "0.00000000000000000001 - 0.000001", false, "1.0e-13", -1, false, true, false)]
        ReferenceAccuracyFactor,

        /// <summary>
        /// Key: MEMC_irpt, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("MEMC_irpt", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        RepeatInstrumentSetupInMemcMemcx,

        /// <summary>
        /// Key: ResetStandardUsed, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ResetStandardUsed", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        ResetMarksUserInstrumentAsUsed,

        /// <summary>
        /// Key: rslt_col_fl_template, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("rslt_col_fl_template", MetcalIniSection.Startup, typeof(string), true, true, "ValidateFile", "", false, "", -1, false, false, false)]
        ResultColumnFoundLeftTemplateFile,

        /// <summary>
        /// Key: resultFilter, Type: string, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Filter], [Highlight]
        /// </summary>
        [Attributes.Configuration("resultFilter", MetcalIniSection.Startup, typeof(string), true, false, "ValidateConstraints", "Filter, Highlight", false, "Filter", -1, false, true, false)]
        ResultFilter,

        /// <summary>
        /// Key: rslt_fl_template, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("rslt_fl_template", MetcalIniSection.Startup, typeof(string), true, true, "ValidateFile", "", false, "", -1, false, false, false)]
        ResultFoundLeftTemplateFile,

        /// <summary>
        /// Key: rsm, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [All,1], [FirstLast,2], [Last,3]
        /// </summary>
        [Attributes.Configuration("rsm", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "1, All:1, 2, FirstLast:2, 3, Last:3", false, "2", -1, false, true, false)]
        ResultSaveMode,

        /// <summary>
        /// Key: rslt_page_fl_template, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("rslt_page_fl_template", MetcalIniSection.Startup, typeof(string), true, true, "ValidateFile", "", false, "", -1, false, false, false)]
        ResultPageFoundLeftTemplateFile,

        /// <summary>
        /// Key: tr_searchall, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("tr_searchall", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        ResumeDebuggingSearchAllIEEEBoards,

        /// <summary>
        /// Key: MEMCX_TolRefNom_UseMEM, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("MEMCX_TolRefNom_UseMEM", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        RevertToMemForMemcxNominal,

        /// <summary>
        /// Key: beep_groups, Type: BeepGroupSettings, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("beep_groups", MetcalIniSection.Startup, typeof(BeepGroupSettings), true, false, "ValidateBeepGroupSettings", "", false, "OFF", -1, false, true, false)]
        RuntimePromptBeepGroups,

        /// <summary>
        /// Key: beep, Type: BeepSettings, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("beep", MetcalIniSection.Startup, typeof(BeepSettings), true, false, null, null, false, "OFF", -1, false, true, false)]
        RuntimePromptBeepSettings,

        /// <summary>
        /// Key: safety, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [DEMO,2], [2;DEMO,2], [ON,1], [1;ON,1], [OFF,0], [0;OFF,0], [*,0]
        /// </summary>
        [Attributes.Configuration("safety", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "2, DEMO:2, 1, ON:1, 0, OFF:0, *:0", false, "1", -1, false, false, false)]
        SafetyMode,

        /// <summary>
        /// Key: self_cal, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [YES,2], [2;YES,2], [WARN,1], [1;WARN,1], [NO,0], [0;NO,0]
        /// </summary>
        [Attributes.Configuration("self_cal", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "2, YES:2, 1, WARN:1, 0, NO:0", false, "0", -1, false, true, false)]
        SelfCalibration,

        /// <summary>
        /// Key: SerialNumberCheck, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [WARN,2], [2;WARN,2], [YES,1], [1;YES,1], [NO,0], [0;NO,0]
        /// </summary>
        [Attributes.Configuration("SerialNumberCheck", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "2, WARN:2, 1, YES:1, 0, NO:0", false, "1", -1, false, true, false)]
        SerialNumberCheck,

        /// <summary>
        /// Key: serial_poll_slow, Type: int, Section: Startup
        /// Range: (0 - 1000)
        /// </summary>
        [Attributes.Configuration("serial_poll_slow", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0 - 1000", false, "500", -1, false, true, false)]
        SerialPollSlow,

        /// <summary>
        /// Key: SetPublishFileNameProperty, Type: string, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Manual], [Automatic]
        /// </summary>
        [Attributes.Configuration("SetPublishFileNameProperty", MetcalIniSection.Startup, typeof(string), true, false, "ValidateConstraints", "Manual, Automatic", false, "Automatic", -1, false, true, false)]
        SetPublishFileNameProperty,

        /// <summary>
        /// Key: shareddir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("shareddir", MetcalIniSection.Startup, typeof(string), false, false, "ValidateDirectory", "", false, "", -1, true, true, false)]
        SharedDirectory,

        /// <summary>
        /// Key: tag_ui_show, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("tag_ui_show", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        ShowProcedureSectionSelectionDialog,

        /// <summary>
        /// Key: remcon, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("remcon", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        ShowRemoveAllConnectionsMessage,

        /// <summary>
        /// Key: show_req_instr, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [2,2], [1,1], [YES,1], [0,0], [NO,0]
        /// </summary>
        [Attributes.Configuration("show_req_instr", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "2, 1, YES:1, 0, NO:0", false, "1", -1, false, true, false)]
        ShowRequiredInstrumentsDialog,

        /// <summary>
        /// Key: req_std_prompt, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("req_std_prompt", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        ShowRequiredStandardBarcodePrompt,

        /// <summary>
        /// Key: ShowPromptDownloadLocation, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ShowPromptDownloadLocation", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        PromptForDownloadLocation,

        /// <summary>
        /// Key: ShowInstrumentsCollapsed, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ShowInstrumentsCollapsed", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        ShowInstrumentsCollapsed,

        /// <summary>
        /// Key: WorkOrderNotesPrompt, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("WorkOrderNotesPrompt", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        ShowWorkOrderNotesPrompt,

        /// <summary>
        /// Key: logo, Type: int, Section: Startup
        /// Range: (0 - 20,000)
        /// </summary>
        [Attributes.Configuration("logo", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0 - 20000", false, "2500", -1, false, false, false)]
        SplashScreenDisplayTimeMilliSeconds,

        /// <summary>
        /// Key: srqdelay, Type: int, Section: Startup
        /// Range: (0 - 1,000)
        /// </summary>
        [Attributes.Configuration("srqdelay", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0 - 1000", false, "0", -1, false, true, false)]
        SrqDelay,

        /// <summary>
        /// Key: srqholdoff, Type: int, Section: Startup
        /// Range: (0 - 1000)
        /// </summary>
        [Attributes.Configuration("srqholdoff", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0 - 1000", false, "0", -1, false, true, false)]
        SrqHoldOff,

        /// <summary>
        /// Key: srqretry, Type: int, Section: Startup
        /// Range: (0 - 100)
        /// </summary>
        [Attributes.Configuration("srqretry", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0 - 100", false, "0", -1, false, true, false)]
        SrqRetry,

        /// <summary>
        /// Key: storage, Type: string, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [vellavan], [metconnect]
        /// </summary>
        [Attributes.Configuration("storage", MetcalIniSection.Startup, typeof(string), false, false, "ValidateConstraints", "vellavan, metconnect", false, "", -1, false, false, false)]
        Storage,

        /// <summary>
        /// Key: f, Type: double, Section: Startup
        /// Range: (0.0 - 4.0)
        /// </summary>
        [Attributes.Configuration("f", MetcalIniSection.Startup, typeof(double), true, false, "ValidateConstraints", "0.0 - 4.0", false, "DBL_MAX", -1, false, false, false)]
        StudentsTFactor,

        /// <summary>
        /// Key: supportLogFilePattern, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("supportLogFilePattern", MetcalIniSection.Startup, typeof(string), true, false, null, null, false, "*.log", -1, false, false, false)]
        SupportLogFilePattern,

        /// <summary>
        /// Key: supportMaxArchiveSize, Type: int, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("supportMaxArchiveSize", MetcalIniSection.Startup, typeof(int), true, false, null, null, false, "20480000", -1, false, false, false)]
        SupportMaxArchiveSize,

        /// <summary>
        /// Key: RefAccAllowZero, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("RefAccAllowZero", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        SuppressErrorMessageWhenReferenceAccuracyZero,

        /// <summary>
        /// Key: systype, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [METER,1], [OSCILLOSCOPE,2]
        /// </summary>
        [Attributes.Configuration("systype", MetcalIniSection.Startup, typeof(int), false, false, "ValidateConstraints", "1, METER:1, 2, OSCILLOSCOPE:2", false, "", -1, false, true, false)]
        SystemType,

        /// <summary>
        /// Key: tdesc_DecimalSymbol, Type: string, Section: Startup
        /// Range: MAX_DECIMAL_SYMBOL_LEN(3)
        /// </summary>
        [Attributes.Configuration("tdesc_DecimalSymbol", MetcalIniSection.Startup, typeof(string), true, false, "ValidateDecimalSymbol", "", false, ".", 3, false, false, false)]
        TestDescriptionDecimalSymbol,

        /// <summary>
        /// Key: tdesc_LeadingSpaces, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [True,1], [False,0], [Yes,1], [On,1], [No,0], [Off,0]
        /// </summary>
        [Attributes.Configuration("tdesc_LeadingSpaces", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        TestDescriptionLeadingSpaces,

        /// <summary>
        /// Key: TestRunLVarDisplay, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Level,1], [Tab,2], [Left,3]
        /// </summary>
        [Attributes.Configuration("TestRunLVarDisplay", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "1, Level:1, 2, Tab:2, 3, Left:3", false, "1", -1, false, true, false)]
        TestRunLocalVariableDisplayOption,

        /// <summary>
        /// Key: tur_lim, Type: double, Section: Startup
        /// Range: (0.0 - 10.0;-1)
        /// </summary>
        [Attributes.Configuration("tur_lim", MetcalIniSection.Startup, typeof(double), false, false, "ValidateConstraints", "0.0 - 10.0, -1, NONE:-1", false, "-1.0", -1, false, true, false)]
        TestUncertaintyRatioLimit,

        /// <summary>
        /// Key: tol_ref, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [NOMINAL,1], [SYSTEM_ACTUAL,2], [UUT_INDICATED,3], [*,0]
        /// </summary>
        [Attributes.Configuration("tol_ref", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, NOMINAL:1, 2, SYSTEM_ACTUAL:2, 3, UUT_INDICATED:3, *:0", false, "2", -1, false, true, false)]
        ToleranceReference,

        /// <summary>
        /// Key: u2m, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [RSS,1], [Single,2], [*,0]
        /// </summary>
        [Attributes.Configuration("u2m", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, RSS:1, 2, Single:2, *:0", false, "1", -1, false, false, false)]
        U2CalculationMethod,

        /// <summary>
        /// Key: uctrl, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [NONE,1], [P,2], [PLIN,3], [*,0]
        /// </summary>
        [Attributes.Configuration("uctrl", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "0, 1, NONE:1, 2, P:2, 3, PLIN:3, *:0", false, "0", -1, false, false, false)]
        UnitControlMethod,

        /// <summary>
        /// Key: ufmt, Type: int, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [NOM,2], [PREFIX,3], [SCI,4], [*,4]
        /// </summary>
        [Attributes.Configuration("ufmt", MetcalIniSection.Startup, typeof(int), true, false, "ValidateConstraints", "2, NOM:2, 3, PREFIX:3, 4, SCI:4, *:4", false, "4", -1, false, true, false)]
        UncertaintyFormat,

        /// <summary>
        /// Key: UseInterCharDelayForRs232, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("UseInterCharDelayForRs232", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        UseInterCharDelayForRs232,

        /// <summary>
        /// Key: UI_Eq_SA_LargestTol, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("UI_Eq_SA_LargestTol", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, false, false)]
        UseLargestToleranceWhenUiEqualsSa,

        /// <summary>
        /// Key: user_cwd, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("user_cwd", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, true, false)]
        UserCurrentWorkingDirectory,

        /// <summary>
        /// Key: user_data_dir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("user_data_dir", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, true, false)]
        UserDataDirectory,

        /// <summary>
        /// Key: user_prog_dir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("user_prog_dir", MetcalIniSection.Startup, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, true, false)]
        UserProgramDirectory,

        /// <summary>
        /// Key: uexit_code, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("uexit_code", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        UserProgramExitCode,

        /// <summary>
        /// Key: use_st, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("use_st", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "true", -1, false, true, false)]
        UseStudentsT,

        /// <summary>
        /// Key: varfile, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("varfile", MetcalIniSection.Startup, typeof(string), false, false, "ValidateFile", "", false, "", -1, false, true, false)]
        VariableFile,

        /// <summary>
        /// Key: ws, Type: bool, Section: Startup
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ws", MetcalIniSection.Startup, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        WelchSatterthwaite,

        /// <summary>
        /// Key: workdir, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("workdir", MetcalIniSection.Startup, typeof(string), false, false, "ValidateDirectory", "", false, "", -1, true, true, false)]
        WorkstationDirectory,

        /// <summary>
        /// Key: WrkstationID, Type: string, Section: Startup
        /// Range:
        /// </summary>
        [Attributes.Configuration("WrkstationID", MetcalIniSection.Startup, typeof(string), true, false, null, null, false, "MET/CAL Workstation", -1, false, true, false)]
        WorkstationId,

        /// <summary>
        /// Key: browserLanguage, Type: string, Section: Language
        /// Range:
        /// </summary>
        [Attributes.Configuration("browserLanguage", MetcalIniSection.Language, typeof(string), true, false, null, null, false, "EN", -1, false, true, false)]
        BrowserLanguage,

        /// <summary>
        /// Key: ShowLanguageTags, Type: bool, Section: Language
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("ShowLanguageTags", MetcalIniSection.Language, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        ShowLanguageTags,

        /// <summary>
        /// Key: UILanguage, Type: string, Section: Language
        /// Range:
        /// </summary>
        [Attributes.Configuration("UILanguage", MetcalIniSection.Language, typeof(string), true, false, null, null, false, "EN", -1, false, true, false)]
        UiLanguage,

        /// <summary>
        /// Key: procedure, Type: string, Section: RunTime
        /// Range:
        /// Options By Name (If Applicable): [underway], [done]
        /// </summary>
        [Attributes.Configuration("procedure", MetcalIniSection.RunTime, typeof(string), true, false, "ValidateConstraints", "underway, done", false, "done", -1, false, true, false)]
        ProcedureStatus,

        /// <summary>
        /// Key: mode, Type: string, Section: RunTime
        /// Range:
        /// Options By Name (If Applicable): [demo], [real]
        /// </summary>
        [Attributes.Configuration("mode", MetcalIniSection.RunTime, typeof(string), true, false, "ValidateConstraints", "demo, real", false, "real", -1, false, true, false)]
        SimulationMode,

        /// <summary>
        /// Key: ChangesMade, Type: string, Section: Dev
        /// Range:
        /// </summary>
        [Attributes.Configuration("ChangesMade", MetcalIniSection.Dev, typeof(string), true, true, null, null, false, "", -1, false, true, false)]
        ConfigurationChangesMade,

        /// <summary>
        /// Key: mode, Type: string, Section: TestRun
        /// Range:
        /// Options By Name (If Applicable): [demo], [real]
        /// </summary>
        [Attributes.Configuration("mode", MetcalIniSection.TestRun, typeof(string), true, false, "ValidateConstraints", "demo, real", false, "demo", -1, false, true, false)]
        TestRunMode,

        /// <summary>
        /// Key: rht_AssetNumber, Type: string, Section: RHT
        /// Range:
        /// </summary>
        [Attributes.Configuration("rht_AssetNumber", MetcalIniSection.RHT, typeof(string), true, true, null, null, false, "", -1, false, true, false)]
        RhtAssetNumber,

        /// <summary>
        /// Key: rht_DataFile, Type: string, Section: RHT
        /// Range:
        /// </summary>
        [Attributes.Configuration("rht_DataFile", MetcalIniSection.RHT, typeof(string), true, true, "ValidateRhtFile", "", false, "", -1, true, true, false)]
        RhtDataFile,

        /// <summary>
        /// Key: rht_Enable, Type: bool, Section: RHT
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("rht_Enable", MetcalIniSection.RHT, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        RhtRuntimeUseEnabled,

        /// <summary>
        /// Key: rht_file, Type: string, Section: RHT
        /// Range:
        /// </summary>
        [Attributes.Configuration("rht_file", MetcalIniSection.RHT, typeof(string), true, true, "ValidateFile", "", false, "", -1, false, false, false)]
        RhtFile,

        /// <summary>
        /// Key: rht_HumidityDelta, Type: rhtData, Section: RHT
        /// Range: (0 - 100)
        /// </summary>
        [Attributes.Configuration("rht_HumidityDelta", MetcalIniSection.RHT, typeof(RhtData), true, false, "ValidateRhtData", "0 - 100", false, "off", -1, false, true, false)]
        RhtHumidityDelta,

        /// <summary>
        /// Key: rht_port, Type: int, Section: RHT
        /// Range:
        /// Options By Name (If Applicable): [None,-1], [COM1,1], [COM2,2], [COM3,3], [COM4,4]
        /// </summary>
        [Attributes.Configuration("rht_port", MetcalIniSection.RHT, typeof(int), true, false, "ValidateConstraints", "-1, None:-1, 1, COM1:1, 2, COM2:2, 3, COM3:3, 4, COM4:4", false, "-1", -1, false, false, false)]
        RhtPort,

        /// <summary>
        /// Key: rht_SerialNumber, Type: string, Section: RHT
        /// Range:
        /// </summary>
        [Attributes.Configuration("rht_SerialNumber", MetcalIniSection.RHT, typeof(string), true, true, null, null, false, "", -1, false, true, false)]
        RhtSerialNumber,

        /// <summary>
        /// Key: rht_TemperatureDelta, Type: rhtData, Section: RHT
        /// Range: (0 - 40)
        /// </summary>
        [Attributes.Configuration("rht_TemperatureDelta", MetcalIniSection.RHT, typeof(RhtData), true, false, "ValidateRhtData", "0 - 40", false, "off", -1, false, true, false)]
        RhtTemperatureDelta,

        /// <summary>
        /// Key: rht_TimeLimit, Type: rhtData, Section: RHT
        /// Range: (1 - 1,440)
        /// </summary>
        [Attributes.Configuration("rht_TimeLimit", MetcalIniSection.RHT, typeof(RhtData), true, false, "ValidateRhtData", "1 - 1440", false, "off", -1, false, true, false)]
        RhtTimeLimit,

        /// <summary>
        /// Key: rht_TraceableStandard, Type: bool, Section: RHT
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("rht_TraceableStandard", MetcalIniSection.RHT, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        RhtTraceableStandard,

        /// <summary>
        /// Key: rht_TraceCheck, Type: bool, Section: RHT
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("rht_TraceCheck", MetcalIniSection.RHT, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        RhtTraceCheck,

        /// <summary>
        /// Key: batchSize, Type: int, Section: Mobile
        /// Range:
        /// </summary>
        [Attributes.Configuration("batchSize", MetcalIniSection.Mobile, typeof(int), true, false, null, null, false, "5000", -1, false, true, false)]
        MobileBatchSize,

        /// <summary>
        /// Key: IncludeDirectories, Type: string, Section: Mobile
        /// Range:
        /// </summary>
        [Attributes.Configuration("IncludeDirectories", MetcalIniSection.Mobile, typeof(string), true, false, null, null, false, "", -1, false, true, false)]
        MobileIncludeDirectories,

        /// <summary>
        /// Key: LocalServiceUri, Type: string, Section: Mobile
        /// Range:
        /// </summary>
        [Attributes.Configuration("LocalServiceUri", MetcalIniSection.Mobile, typeof(string), true, false, null, null, false, "", -1, false, true, false)]
        MobileLocalServiceUri,

        /// <summary>
        /// Key: MaxTimeDifferenceSeconds, Type: int, Section: Mobile
        /// Range:
        /// </summary>
        [Attributes.Configuration("MaxTimeDifferenceSeconds", MetcalIniSection.Mobile, typeof(int), true, false, null, null, false, "10", -1, false, true, false)]
        MobileMaxTimeDifferenceSeconds,

        /// <summary>
        /// Key: MaxWarningDatabaseSizeGB, Type: double, Section: Mobile
        /// Range:
        /// </summary>
        [Attributes.Configuration("MaxWarningDatabaseSizeGB", MetcalIniSection.Mobile, typeof(double), true, false, null, null, false, "0.0", -1, false, true, false)]
        MobileMaxWarningDatabaseSizeGB,

        /// <summary>
        /// Key: Pack Read Directory, Type: string, Section: Editor
        /// Range:
        /// </summary>
        [Attributes.Configuration("Pack Read Directory", MetcalIniSection.Editor, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, false, false)]
        PackReadDirectory,

        /// <summary>
        /// Key: Unpack Write Directory, Type: string, Section: Editor
        /// Range:
        /// </summary>
        [Attributes.Configuration("Unpack Write Directory", MetcalIniSection.Editor, typeof(string), true, true, "ValidateDirectory", "", false, "", -1, false, false, false)]
        UnpackWriteDirectory,

        /// <summary>
        /// Key: trace_ieee, Type: bool, Section: Editor
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("trace_ieee", MetcalIniSection.Editor, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        TraceIeee,

        /// <summary>
        /// Key: trace_serial, Type: bool, Section: Editor
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("trace_serial", MetcalIniSection.Editor, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        TraceSerial,

        /// <summary>
        /// Key: trace_visa, Type: bool, Section: Editor
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("trace_visa", MetcalIniSection.Editor, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        TraceVisa,

        /// <summary>
        /// Key: trace_accuracy, Type: bool, Section: Editor
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("trace_accuracy", MetcalIniSection.Editor, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, false, false)]
        TraceAccuracy,

        /// <summary>
        /// Key: clear_trace_on_start, Type: bool, Section: Editor
        /// Range:
        /// Options By Name (If Applicable): [Yes,1], [On,1], [True,1], [No,0], [Off,0], [False,0]
        /// </summary>
        [Attributes.Configuration("clear_trace_on_start", MetcalIniSection.Editor, typeof(bool), true, false, "ValidateConstraints", "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0", false, "false", -1, false, true, false)]
        TraceClearOnStart
    }
}
