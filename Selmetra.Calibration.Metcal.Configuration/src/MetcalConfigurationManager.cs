namespace Selmetra.Calibration.Metcal.Configuration {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using Selmetra.Calibration.Communications;
    using Selmetra.Calibration.Communications.Helpers;
    using Selmetra.Calibration.Metcal.Configuration.Enums;
    using Selmetra.Calibration.Metcal.Configuration.Helpers;
    using Selmetra.Calibration.Metcal.Configuration.Validators;
    using Selmetra.Calibration.Metcal.Helpers;

    using LabelLocalizationService = global::Metcal.i18n.L;

    /// <summary>
    /// This class contains metcal configuration settings and a manager for them.
    /// </summary>
    public sealed class MetcalConfigurationManager : Selmetra.Calibration.Configuration.ConfigurationManager {

        /// <summary>
        /// The instance of this class.
        /// </summary>
        private static readonly MetcalConfigurationManager _instance = new MetcalConfigurationManager();
        /// <summary>
        /// A flag indicating that this instance is dirty, meaning settings have been changed on the UI.
        /// </summary>
        private bool _isUiDirty = false;

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileStringA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        /// <summary>
        /// This event is raised when the IsUiDirty property has changed.
        /// </summary>
        public event EventHandler IsUiDirtyChanged;

        /// <summary>
        /// Raises the IsUiDirtyChanged event.
        /// </summary>
        private void RaiseIsUiDirtyChanged() {
            // Copy to a temporary variable to be thread-safe
            var eventHandler = IsUiDirtyChanged;
            // Without subscribers the handler is null and invoking it would throw. The copy above
            // keeps a concurrent unsubscribe from nulling it between the check and the call.
            if (eventHandler != null) {
                eventHandler(this, null);
            }
        }

        /// <summary>
        /// This event is raised when the settings have been reverted.
        /// </summary>
        public event EventHandler ChangesReverted;
        /// <summary>
        /// Raises the ChangesReverted event.
        /// </summary>
        private void RaiseChangesReverted() {
            // Copy to a temporary variable to be thread-safe
            var eventHandler = ChangesReverted;
            if (eventHandler != null) {
                eventHandler(this, null);
            }
        }

        /// <summary>
        /// Initializes the static members of the <see cref="MetcalConfigurationManager"/> class.
        /// </summary>
        static MetcalConfigurationManager() {
            MCLogger.Log("MetcalConfigurationManager (static)");
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="MetcalConfigurationManager"/> class from being created.
        /// </summary>
        private MetcalConfigurationManager() {
            MCLogger.Log("MetcalConfigurationManager");
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static MetcalConfigurationManager Instance {
            get { return _instance; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MetcalConfigurationManager"/> is dirty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsUiDirty {
            get { return _isUiDirty; }
            set {
                // The event is raised only on an actual change, so setting the same value twice is
                // silent.
                if (value != _isUiDirty) {
                    _isUiDirty = value;
                    RaiseIsUiDirtyChanged();
                }
            }
        }

        /// <summary>
        ///   <para>Gets a value indicating whether [keep local configuration files].</para>
        ///   <para>Controls how metconnect will handle configuration file handling and downloads. 
        ///   Available settings are delete or keeplocal. Default is delete.
        ///   delete: 
        ///   Files will be downloaded from server if they do not exist on the laptop.
        ///   If they exist local copy will be deleted and replaced with server copy. 
        ///   keeplocal:
        ///   Files will be downloaded from server only if they do not exist on the laptop.
        ///   If files exist then local copy will be left untouched.</para>
        /// </summary>
        public bool KeepLocalConfigurationFiles {
            get {
                // Any casing of "keeplocal" enables keeping local files. Every other value, the
                // default included, means delete.
                return ConfigurationFilesHandling.Equals("keeplocal", StringComparison.CurrentCultureIgnoreCase);
            }
        }

        #region Properties associated with INI file settings

        // ACCURACY

        /// <summary>
        /// <para>Gets or sets the value of the AccuracyCheck setting.</para>
        /// <para>This setting is obsolete.</para>
        /// <para>Only used internally by Worksurface.</para>
        /// </summary>
        public bool AccuracyCheck {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.AccuracyCheck); }
            set { SetPropertyValueBoolean(MetcalIniKey.AccuracyCheck, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AccuracyDirectory setting.</para>
        /// <para>[0]  The directory where script files reside for secondary (non-legacy) accuracy specifications or other accuracy constraints.</para>
        /// <para>Can be specified with an authority, or relative to SharedDirectory.</para>
        /// </summary>
        public string AccuracyDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.AccuracyDirectory); }
            set { SetPropertyValue(MetcalIniKey.AccuracyDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AccuracyFileIntervalConflict setting.</para>
        /// <para>[1] Specifies the action to take if two accuracy files overlap, and the same instrument and standard have conflicting intervals.</para>
        /// <para>Available values are IE, EU.</para>
        /// </summary>
        public int AccuracyFileIntervalConflict {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.AccuracyFileIntervalConflict)); }
            set { SetPropertyValue(MetcalIniKey.AccuracyFileIntervalConflict, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AccuracyOverlap setting.</para>
        /// <para>[2] Maximum percentage of overlap between range and frequency</para>
        /// <para>specifications to detect overlap for range and frequency specific tests. This value is between 70 and
        /// 99.9999.</para>
        /// </summary>
        public double AccuracyOverlap {
            // The INI file stores a dot. It is turned into the current culture's separator before
            // conversion, so "99.5" becomes "99,5" under a comma culture. The setter turns it back
            // into a dot.
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.AccuracyOverlap))); }
            set { SetPropertyValue(MetcalIniKey.AccuracyOverlap, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AccuracyPrimaryDirectory setting.</para>
        /// <para>[3] The secondary accuracy search directory.  If the directory is non-null then the authority /
        /// directory will be searched for standard accuracy files prior to the AccuracyDirectory, which is searched for
        /// script files. Only if the AccuracyDirectory is null will the program look for accuracy files in the SPECS
        /// directory. </para>
        /// <para>It is meant to support the secondary accuracy specification, /standards/std_name dir / accuracy.txt </para>
        /// <para>If this directory is specified, it must exist, must be writable, or an error will occur. </para>
        /// <para>Can be specified with an authority, or relative to SharedDirectory. </para>
        /// </summary>
        public string AccuracyPrimaryDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.AccuracyPrimaryDirectory); }
            set { SetPropertyValue(MetcalIniKey.AccuracyPrimaryDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AccuracyRangeOverlap setting.</para>
        /// <para>[4] Maximum percentage of overlap between range specifications to detect overlap for range tests. This value is between 70 and 99.9999.</para>
        /// </summary>
        public double AccuracyRangeOverlap {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.AccuracyRangeOverlap))); }
            set { SetPropertyValue(MetcalIniKey.AccuracyRangeOverlap, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ACPeakVoltageSafetyThreshold setting.</para>
        /// <para>[5] Maximum acceptable value of AC Peak Voltage (measured at AC output). </para>
        /// <para>If set to 0.0, the program will not monitor or limit the AC Output Peak VOltage. If the user attempts to adjust the AC output to exceed this limit, the Program will prompt the User to lower the output or increase the limit.</para>
        /// </summary>
        public double ACPeakVoltageSafetyThreshold {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.ACPeakVoltageSafetyThreshold))); }
            set { SetPropertyValue(MetcalIniKey.ACPeakVoltageSafetyThreshold, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AdjustmentThreshold setting.</para>
        /// <para>[5] The percentage of maximum output amplitude above which pot or yoke channels */staircase/step_channel* are considered out of range unless marked as adjust.   </para>
        /// <para>This value is between 50 and 110. </para>
        /// <para>Default for pot channels is 100. </para>
        /// <para>Default for yoke channels is 100.</para>
        /// </summary>
        public double AdjustmentThreshold {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.AdjustmentThreshold))); }
            set { SetPropertyValue(MetcalIniKey.AdjustmentThreshold, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AgilentN5532A_504_FrequencyRange setting.</para>
        /// <para>[6] The valid frequency range for the Agilent N8532A-504 power sensor used as a Primary Standard</para>
        /// </summary>
        public FrequencyRange AgilentN5532A_504_FrequencyRange {
            get { return new FrequencyRange(PowerSensors.AgilentN5532A_504, GetCurrentOrDefaultPropertyValue(MetcalIniKey.AgilentN5532A_504_FrequencyRange)); }
            set { SetPropertyValue(MetcalIniKey.AgilentN5532A_504_FrequencyRange, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AgilentN5532A_518_FrequencyRange setting.</para>
        /// <para>[7] The valid frequency range for the Agilent N8532A-518 power sensor used as a Primary Standard</para>
        /// </summary>
        public FrequencyRange AgilentN5532A_518_FrequencyRange {
            get { return new FrequencyRange(PowerSensors.AgilentN5532A_518, GetCurrentOrDefaultPropertyValue(MetcalIniKey.AgilentN5532A_518_FrequencyRange)); }
            set { SetPropertyValue(MetcalIniKey.AgilentN5532A_518_FrequencyRange, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AgilentN5532A_526_FrequencyRange setting.</para>
        /// <para>[8] The valid frequency range for the Agilent N8532A-526 power sensor used as a Primary Standard</para>
        /// </summary>
        public FrequencyRange AgilentN5532A_526_FrequencyRange {
            get { return new FrequencyRange(PowerSensors.AgilentN5532A_526, GetCurrentOrDefaultPropertyValue(MetcalIniKey.AgilentN5532A_526_FrequencyRange)); }
            set { SetPropertyValue(MetcalIniKey.AgilentN5532A_526_FrequencyRange, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AgilentN5532A_550_FrequencyRange setting.</para>
        /// <para>[9] The valid frequency range for the Agilent N8532A-550 power sensor used as a Primary Standard</para>
        /// </summary>
        public FrequencyRange AgilentN5532A_550_FrequencyRange {
            get { return new FrequencyRange(PowerSensors.AgilentN5532A_550, GetCurrentOrDefaultPropertyValue(MetcalIniKey.AgilentN5532A_550_FrequencyRange)); }
            set { SetPropertyValue(MetcalIniKey.AgilentN5532A_550_FrequencyRange, value.ToString()); }
        }

        // ENVIRON

        /// <summary>
        /// <para>Gets or sets the value of the AskFlagCDefault setting.</para>
        /// <para>[0] The default Boolean value for prompting for a flag C at the end of a test run. (yn)</para>
        /// </summary>
        public bool AskFlagCDefault {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.AskFlagCDefault); }
            set { SetPropertyValueBoolean(MetcalIniKey.AskFlagCDefault, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AskFlagPForMemcAndMemcx setting.</para>
        /// <para>[1] The default value for prompting for flag P at the beginning of a calibration.For testrun and
        /// memc/memcx workspaces, default is true.  (A value of C prompts for flag C)</para>
        /// </summary>
        public bool AskFlagPForMemcAndMemcx {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.AskFlagPForMemcAndMemcx); }
            set { SetPropertyValueBoolean(MetcalIniKey.AskFlagPForMemcAndMemcx, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AskFlagXDefault setting.</para>
        /// <para>[2] The default Boolean value for prompting for a flag X when a test fails. (ynn)</para>
        /// </summary>
        public bool AskFlagXDefault {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.AskFlagXDefault); }
            set { SetPropertyValueBoolean(MetcalIniKey.AskFlagXDefault, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AskFlagZDefault setting.</para>
        /// <para>[3] The default Boolean value for prompting for a flag Z at the
        /// beginning of a calibration. (nyn)</para>
        /// </summary>
        public bool AskFlagZDefault {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.AskFlagZDefault); }
            set { SetPropertyValueBoolean(MetcalIniKey.AskFlagZDefault, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AutoConnectReplaceToWithFrom setting.</para>
        /// <para>[4] Controls handling of TO and FROM connection descriptions when substituting instruments. </para>
        /// <para>If the TO and FROM expected descriptions are the same and this option is TRUE and the TO instrument is substituted for an instrument with a different description, the TO field will replace the FROM field, resulting in a connection like TO:to, TO:to, CHA:to. </para>
        /// <para>If the option is FALSE and the TO and FROM expected descriptions are the same and an attempt is made to substitute the FROM instrument for an instrument with a different description, no replacements will take place. This is useful for instances like a CAL condition where one direction of translation must not occur. </para>
        /// <para>If the option is FALSE and the TO and FROM expected descriptions are the same and an attempt is made to substitute the TO instrument for an instrument with a different description, the TO instrument will appear twice, as TO:to, CHA:from and TO:to, CHA:to.  This condition occurs with controller-power meters.</para>
        /// </summary>
        public bool AutoConnectReplaceToWithFrom {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.AutoConnectReplaceToWithFrom); }
            set { SetPropertyValueBoolean(MetcalIniKey.AutoConnectReplaceToWithFrom, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AutoInsertCurrentUserAsAuthor setting.</para>
        /// <para>[5] Automatically inserts the current user name to the author list if not already there.</para>
        /// </summary>
        public bool AutoInsertCurrentUserAsAuthor {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.AutoInsertCurrentUserAsAuthor); }
            set { SetPropertyValueBoolean(MetcalIniKey.AutoInsertCurrentUserAsAuthor, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AutoLoginPassword setting.</para>
        /// <para>[6] The password for the auto login account</para>
        /// </summary>
        public string AutoLoginPassword {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.AutoLoginPassword); }
            set { SetPropertyValue(MetcalIniKey.AutoLoginPassword, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the AutoLoginUser setting.</para>
        /// <para>[7] The user ID for the auto login account</para>
        /// </summary>
        public string AutoLoginUser {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.AutoLoginUser); }
            set { SetPropertyValue(MetcalIniKey.AutoLoginUser, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the BraceEmpty setting.</para>
        /// <para>Boolean option to use braces around empty strings like temperature and barometric pressure.</para>
        /// </summary>
        public bool BraceEmpty {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.BraceEmpty); }
            set { SetPropertyValueBoolean(MetcalIniKey.BraceEmpty, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the BraceEvaluation setting.</para>
        /// <para>Boolean option for the use of braces around evaluation named local variables.</para>
        /// </summary>
        public bool BraceEvaluation {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.BraceEvaluation); }
            set { SetPropertyValueBoolean(MetcalIniKey.BraceEvaluation, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ClearMarksUserInstrumentAsUsed setting.</para>
        /// <para>Toggles whether the application clears "Use Instruments" checkbox for instruments selected on
        /// Instruments tab</para>
        /// </summary>
        public bool ClearMarksUserInstrumentAsUsed {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ClearMarksUserInstrumentAsUsed); }
            set { SetPropertyValueBoolean(MetcalIniKey.ClearMarksUserInstrumentAsUsed, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Confidence setting.</para>
        /// <para>[6] The confidence limit required of any measurement. </para>
        /// <para>Values must be between .005 and .999, inclusive. Specifying a Confidence or CoverageFactor of '0' sets
        /// both values to their default (2.0), and prevents a divide by zero in measurement uncertainty calculations. </para>
        /// <para>If no value is given, the default value, a coverage factor of +/- 2 s (95%), is used. </para>
        /// <para>This setting is obsolete: the CoverageFactor setting is now preferred.</para>
        /// </summary>
        public double Confidence {
            get {
                var s = GetCurrentOrDefaultPropertyValue(MetcalIniKey.Confidence);
                return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(s));
            }
            // double.MaxValue is stored as the token "DBL_MAX", which validation turns back into
            // the round-trip number.
            set { this.SetPropertyValue(MetcalIniKey.Confidence, value == double.MaxValue ? "DBL_MAX" : LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets the value of the ConfigurationFilesHandling setting.</para>
        /// <para>Controls how metconnect will handle configuration file handling and downloads. </para>
        /// <para>delete (default) Files will be downloaded from server if they do not exist on the laptop. </para>
        /// <para>If they exist local copy will be deleted and replaced with server copy. </para>
        /// <para> keeplocal Files will be downloaded from server only if they do not exist on the laptop. </para>
        /// <para>If files exist then local copy will be left untouched.</para>
        /// </summary>
        public string ConfigurationFilesHandling {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ConfigurationFilesHandling); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the CorrectionExactMatch setting.</para>
        /// <para>Indicates whether correction parameters should be applied only if there is an exact name match between connections and parameters.</para>
        /// </summary>
        public bool CorrectionExactMatch {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.CorrectionExactMatch); }
            set { SetPropertyValueBoolean(MetcalIniKey.CorrectionExactMatch, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the CorrectionFilesDirectory setting.</para>
        /// <para>[7] The directory where output correction table files (*.ocx) are stored.</para>
        /// <para>Can be specified with an authority, or relative to SharedDirectory.</para>
        /// </summary>
        public string CorrectionFilesDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.CorrectionFilesDirectory); }
            set { SetPropertyValue(MetcalIniKey.CorrectionFilesDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the CorrectionTemplatesDirectory setting.</para>
        /// <para>[8] The directory where output correction format files are stored. </para>
        /// <para>Can be specified with an authority, or relative to SharedDirectory.</para>
        /// </summary>
        public string CorrectionTemplatesDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.CorrectionTemplatesDirectory); }
            set { SetPropertyValue(MetcalIniKey.CorrectionTemplatesDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the CoverageFactor setting.</para>
        /// <para>[8] The coverage limit expressed as a coverage factor required of any measurement. </para>
        /// <para>Values must be between .0.1 and 99, inclusive. Specifying a Confidence or CoverageFactor of '0' sets
        /// both values to their default (2.0), and prevents a divide by zero in measurement uncertainty calculations.</para>
        /// <para>The coverage factor can be thought of as the number of standard deviations (sigmas) of the normal distribution curve applied to a confidence interval. </para>
        /// <para>For example, if a certain measurement has a standard deviation of 0.25 PPM and the coverage factor is 3, the confidence interval indicates that roughly 99.7% of all measurements taken will fall within 0.25 * 3 = 0.75 parts per million of the standard value.</para>
        /// <para>If no value is given, the default value, a CoverageFactor of 2  (95%), is used. </para>
        /// <para>If both Confidence and CoverageFactor are given, Confidence is ignored.</para>
        /// </summary>
        public double CoverageFactor {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.CoverageFactor))); }
            set { this.SetPropertyValue(MetcalIniKey.CoverageFactor, value == double.MaxValue ? "DBL_MAX" : LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Datron4xxx_SrqSdc setting.</para>
        /// <para>[9] Specifies device clear to be used on Datron 4xxx SRQ response timeout. </para>
        /// <para>Default is OFF for 4000 and 4200 and ON for 4910.</para>
        /// </summary>
        public bool Datron4xxx_SrqSdc {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.Datron4xxx_SrqSdc); }
            set { SetPropertyValueBoolean(MetcalIniKey.Datron4xxx_SrqSdc, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the DCVoltageSafetyThreshold setting.</para>
        /// <para>[1] Maximum acceptable value of DC Voltage (measured at DC output). </para>
        /// <para>If set to 0.0, the program will not monitor or limit the DC Output Voltage. If the user attempts to adjust the DC output to exceed this limit, the Program will prompt the User to lower the output or increase the limit.</para>
        /// </summary>
        public double DCVoltageSafetyThreshold {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.DCVoltageSafetyThreshold))); }
            set { SetPropertyValue(MetcalIniKey.DCVoltageSafetyThreshold, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the DefaultRs232Port setting.</para>
        /// <para>Default COM port number.</para>
        /// </summary>
        public int DefaultRs232Port {
            get {
                MetcalSerialPort port;
                // Enum.TryParse also accepts numeric text, so both a name and a number read
                // correctly.
                if (Enum.TryParse(GetCurrentOrDefaultPropertyValue(MetcalIniKey.DefaultRs232Port),
                                  out port)) {
                    return Convert.ToInt32(port);
                } else {
                    // Default is port 0, meaning no COM1, etc.
                    return 0;
                }
            }
            set {
                // Negative port numbers are clamped to 0 before the enum check.
                if (value < 0) {
                    value = 0;
                }
                if (Enum.IsDefined(typeof(MetcalSerialPort), value)) {
                    SetPropertyValue(MetcalIniKey.DefaultRs232Port, CommEnumHelper.GetPortName((MetcalSerialPort)value));
                } else {
                    // Values outside MetcalSerialPort are rejected rather than stored.
                    throw new ArgumentException(string.Format("Invalid value for property {0}: {1}", MetcalIniKey.DefaultRs232Port, value));
                }
            }
        }

        /// <summary>
        /// <para>Gets or sets the value of the DisableDtr setting.</para>
        /// <para>Starting with version 3.0.274 DTR has been persisted when the current RS232 port is closed due to changes in OICL.  Set this configuration to 1 to disable DTR persistance.</para>
        /// <para>This applies to those using direct serial connections to the field</para>
        /// for Printers/Barcode scanners/etc.
        /// </summary>
        public bool DisableDtr {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.DisableDtr); }
            set { SetPropertyValueBoolean(MetcalIniKey.DisableDtr, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the DutConfidence setting.</para>
        /// <para>Specifies DUT T&amp;A confidence. If not specified, T&amp;A does not
        /// evaluate.</para>
        /// <para>From MTD's enumerations.h, we know the following values
        /// presumably apply:</para>
        /// <para> 0  Confidence not specified in INI DUT_CONFIDENCE =99</para>
        /// <para>1  90% CL DUT_CONFIDENCE =90</para>
        /// <para>2  95% CL DUT_CONFIDENCE =95</para>
        /// <para>3  99% CL DUT_CONFIDENCE =99</para>
        /// <para>4 -Level C DUT_CONFIDENCE=991</para>
        /// </summary>
        public int DutConfidence {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.DutConfidence)); }
            set { SetPropertyValue(MetcalIniKey.DutConfidence, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the EnableDmaTransfers setting.</para>
        /// <para>This INI setting toggles the use of DMA for specific IEEE-488
        /// programming available in MET/CAL.</para>
        /// <para>The Agilent IO Libraries have a bug that prevents PXIeResource
        /// Load from being called concurrently by different threads. The result
        /// is a dropped device connection.</para>
        /// <para>The added protection by using DMA appears to prevent the
        /// occurrence of such concurrent PXIeResource Load operations.</para>
        /// </summary>
        public bool EnableDmaTransfers {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.EnableDmaTransfers); }
            set { SetPropertyValueBoolean(MetcalIniKey.EnableDmaTransfers, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the EpsilonFactor setting.</para>
        /// <para>[0] Used to add a small tolerance factor to avoid slight numerical encroachment of the tolerance limit due to the discrete numeric nature of the computer.</para>
        /// <para>Values must be between 0.0 and 0.0001, inclusive.</para>
        /// <para>[0] Default value is zero.</para>
        /// </summary>
        public double EpsilonFactor {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.EpsilonFactor))); }
            set { SetPropertyValue(MetcalIniKey.EpsilonFactor, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the EvaluateSpecialConstructionsInDosDose setting.</para>
        /// <para>Flag for controlling evaluation precedence for construction
        /// strings.</para>
        /// <para>If FALSE, a construction string using the { symbol (closed
        /// door), but not $, % or &amp;, may be evaluated and chosen before the
        /// DOSDOSE() evaluation with OK as its fourth parameter.</para>
        /// </summary>
        public bool EvaluateSpecialConstructionsInDosDose {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.EvaluateSpecialConstructionsInDosDose); }
            set { SetPropertyValueBoolean(MetcalIniKey.EvaluateSpecialConstructionsInDosDose, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the FailPrompt setting.</para>
        /// <para>[0] A semi-colon (";") delimited list of user prompts to display when the end of a calibration is reached indicating insufficient UUT conditions.</para>
        /// </summary>
        public string FailPrompt {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.FailPrompt); }
            set { SetPropertyValue(MetcalIniKey.FailPrompt, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the FindListenDelay setting.</para>
        /// <para>This setting applies to Wavetek Wandel Golterman instruments
        /// where IEEE-488 programming is not an option.</para>
        /// <para>The time to wait for a serial response to Find_Listen in
        /// msecs.</para>
        /// </summary>
        public int FindListenDelay {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.FindListenDelay)); }
            set { SetPropertyValue(MetcalIniKey.FindListenDelay, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Selmetra525A_488 setting.</para>
        /// <para>Changes to this setting require that the GPIBLINE be changed
        /// to IEEE488 or IEEE488HART</para>
        /// </summary>
        public bool Selmetra525A_488 {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.Selmetra525A_488); }
            set { SetPropertyValueBoolean(MetcalIniKey.Selmetra525A_488, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Selmetra525A_488Terminator setting.</para>
        /// <para>The talk-only pressure gauge "End or Identify (EOI)" option is
        /// not supported by the instrument. EOI events are designed to mark the end of
        /// a message and usually occur with the handling of a Line-Feed character
        /// (LF). The PressureIndicatorInterface class supports the following:
        /// Setting 0 is legal and indicates EOT. Setting 1 is legal and indicates
        /// Line-Feed (LF). Note that if the DELIMITERS INI setting does not
        /// contain a Line-Feed, it will be appended.</para>
        /// </summary>
        public int Selmetra525A_488Terminator {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.Selmetra525A_488Terminator)); }
            set { SetPropertyValue(MetcalIniKey.Selmetra525A_488Terminator, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Selmetra525A_PressureTimeoutSeconds setting.</para>
        /// <para>Specifies the amount of time for a serial port Pressure Gauge
        /// to complete a reading in seconds. A Default value of 15.0 provided for legacy documents</para>
        /// </summary>
        public double Selmetra525A_PressureTimeoutSeconds {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.Selmetra525A_PressureTimeoutSeconds))); }
            set { SetPropertyValue(MetcalIniKey.Selmetra525A_PressureTimeoutSeconds, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Selmetra5700_SupportModel57LFC setting.</para>
        /// <para>This INI setting is no longer used.  Laptops with Agilent
        /// connection manager are now supported.</para>
        /// </summary>
        public bool Selmetra5700_SupportModel57LFC {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.Selmetra5700_SupportModel57LFC); }
            set { SetPropertyValueBoolean(MetcalIniKey.Selmetra5700_SupportModel57LFC, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Selmetra792_DataDirectory setting.</para>
        /// <para>The path that the 792 instrument uses to store its data</para>
        /// <para>uncloaked. This value now corresponds directly to the path displayed on the controller.</para>
        /// <para>User-entered shared directory paths are cloaked by the MT application.  If the path is a UNC path
        /// (“//server/share/directory”), the double-slash is removed and replaced by the constant CONTROLLER_BLACK_FLAG.  If the path is a simple network path (e.g. “H:/mydirectory,” or “/mydirectory”), a colon is inserted and the path is prepended with CONTROLLER_YELLOW_FLAG.  Cloaking only applies to paths beginning with “/” or “//”.  Paths beginning with any other constant, such as “C:/temp” are not altered.</para>
        /// </summary>
        public string Selmetra792_DataDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.Selmetra792_DataDirectory); }
            set { SetPropertyValue(MetcalIniKey.Selmetra792_DataDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the FrequencyReferenceAccuracyMode setting.</para>
        /// <para>[10] Specifies the options used to determine the accuracy of the frequency reference</para>
        /// <para>Determined using the software stamp date of the maintained
        /// instruments.</para>
        /// <para>Value must be 'Fixed', 'TimeVariant' or 'Support'</para>
        /// <para>  FIXED: If the Frequency Reference used is a fixed accuracy device.  The manufacturer specified accuracy is applied.  This value is the default.</para>
        /// <para>  TIMEVARIANT: If the Frequency Reference used is the Selmetra 5700A-01, 5720A-01, 5730A-01, 5790A-700, 9500A-01 or instruments using the HP5061A Cesium clock, the Time Variant Frequency Accuracy is applied based on the accuracy document used for calibration.  The FrequencyReferenceDeviceName parameter must be set to the name matching the calibration standard declared for use in the accuracy document.</para>
        /// <para>  SUPPORT: If the Frequency Reference used is the Selmetra 9100D with a 5700A-01, 5720A-01, 5732A-01, 5520-05 or 5790A-700 maintained separately.  The Selmetra 9100D accuracy document is maintained using its built-in reference therefore requires the modification of the MET/CAL accuracy values in order to maintain proper uncertainty budget in MET/CAL 7.0 .</para>
        /// </summary>
        public string FrequencyReferenceAccuracyMode {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.FrequencyReferenceAccuracyMode); }
            set { SetPropertyValue(MetcalIniKey.FrequencyReferenceAccuracyMode, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the FrequencyReferenceDeviceName setting.</para>
        /// <para>[11] Specifies the name of the standard that the Frequency Reference should match</para>
        /// <para>Determined using the software stamp date of the maintained
        /// instruments.</para>
        /// <para>Options  include : Previous to 06/05/2016: 5700A-01, 5720A-01, 5730A-01, 5790A-700, 9100D-03, 9500A-01 and 5061A for the standard specified. 06/05/2016 and later: 5700A-01, 5720A-01, 5730A-01, 5790A-700, 9100D, 9100D-03, 9100D-04, 9100D-05, 9500A-01 and 5061A for the standard specified.</para>
        /// </summary>
        public string FrequencyReferenceDeviceName {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.FrequencyReferenceDeviceName); }
            set { SetPropertyValue(MetcalIniKey.FrequencyReferenceDeviceName, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GeneralIniFileDirectory setting.</para>
        /// <para>The PATH that the MTD subsystem uses to store the UUT_
        /// .INI files</para>
        /// </summary>
        public string GeneralIniFileDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.GeneralIniFileDirectory); }
            set { SetPropertyValue(MetcalIniKey.GeneralIniFileDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GoNoGoTitleReplacement setting.</para>
        /// <para>[1] Replacement for PASS/FAIL for GO/NOGO tests ON/OFF</para>
        /// <para>Value is a comma delimited pair of True and False replacements</para>
        /// </summary>
        public string GoNoGoTitleReplacement {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.GoNoGoTitleReplacement); }
            set { SetPropertyValue(MetcalIniKey.GoNoGoTitleReplacement, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GuardbandConfigurationFile setting.</para>
        /// <para>The standard guardband configuration file. (See Guard Band section.)</para>
        /// <para>This filename or relative path is added to the "STORAGE" files setting.</para>
        /// </summary>
        public string GuardbandConfigurationFile {
            get {
                return GetCurrentOrDefaultPropertyValue(MetcalIniKey.GuardbandConfigurationFile);
            }
            set {
                SetPropertyValue(MetcalIniKey.GuardbandConfigurationFile, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GuardbandFactor setting.</para>
        /// <para>Standard Guardband INI setting. (See Guard Band section.)</para>
        /// <para>[5] GBFactor - must be greater than zero for guardbanding to occur. An ini file GBfactor override setting of 1.25 for UNCERTAINTY RATIO or 1.25 for ROSS percent overrides each test's guardband factor.</para>
        /// <para>The guardbanding system's GBFactor, used to notice an Ur GBfactor setting and guardband accordingly.</para>
        /// </summary>
        public double GuardbandFactor {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.GuardbandFactor))); }
            set { this.SetPropertyValue(MetcalIniKey.GuardbandFactor, value == double.MaxValue ? "DBL_MAX" : LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GuardbandMethod setting.</para>
        /// <para>[3] Specifies the method of application of U95 GB factor in Universal guardband calculations. Available values are COMBINED or IA.</para>
        /// <para>(See Guard Band section.)</para>
        /// </summary>
        public string GuardbandMethod {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.GuardbandMethod); }
            set { SetPropertyValue(MetcalIniKey.GuardbandMethod, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GuardbandMode setting.</para>
        /// <para>[1] Specifies the type of guardbanding to perform in addition to the Ur test uncertainty ratio guardbanding.  Acceptable values are 0 (UN_GB_OFF), 1 (UN_GB_UNIVERSAL), 2 (UN_GB_STANDARD), or 3 (UN_GB_ULTIMATE).</para>
        /// <para>(See Guard Band section.)</para>
        /// </summary>
        public int GuardbandMode {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.GuardbandMode)); }
            set { SetPropertyValue(MetcalIniKey.GuardbandMode, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GuardbandOverflow setting.</para>
        /// <para>[2] Specifies what to do when overflow occurs (a test with UUT readings beyond the maximum output or adjustment uncertainties beyond the test uncertainties). </para>
        /// <para>Acceptable values are 1 (UN_GB_OF_FAIL), 2 (UN_GB_OF_NOTGB), 3 (UN_GB_OF_NOTEST).</para>
        /// <para>(See Guard Band section.)</para>
        /// </summary>
        public int GuardbandOverflow {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.GuardbandOverflow)); }
            set { SetPropertyValue(MetcalIniKey.GuardbandOverflow, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GuardbandPostTestSummaryMode setting.</para>
        /// <para>[5] Specifies a display option for guardbanding.ON/OFF to show original / adjusted tolerances before and after test run. Applies to guardbanding based on GB method from .ini file.</para>
        /// <para>(See Guard Band section.)</para>
        /// </summary>
        public int GuardbandPostTestSummaryMode {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.GuardbandPostTestSummaryMode)); }
            set { SetPropertyValue(MetcalIniKey.GuardbandPostTestSummaryMode, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GuardbandResult setting.</para>
        /// <para>[2] Specifies what to do when the final UUT reading is equal to an adjusted tolerance limit. </para>
        /// <para>Acceptable values are 1 (UN_GB_RES_FAIL), 2 (UN_GB_RES_PASS).</para>
        /// <para>(See Guard Band section.)</para>
        /// </summary>
        public int GuardbandResult {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.GuardbandResult)); }
            set { SetPropertyValue(MetcalIniKey.GuardbandResult, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GuardbandTableFile setting.</para>
        /// <para>The standard guardband table file. (See Guard Band section.)</para>
        /// </summary>
        public string GuardbandTableFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.GuardbandTableFile); }
            set { SetPropertyValue(MetcalIniKey.GuardbandTableFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the GuardbandToleranceError setting.</para>
        /// <para>[4] Specifies what to do when the resulting guardbanded tolerance is less than the Guardband Error value.   </para>
        /// <para>Acceptable values are 1 (UN_GB_TE_FAIL), 2 (UN_GB_TE_PASS), 3 (UN_GB_TE_SKIPTEST), 4 (UN_GB_TE_SKIPGB).</para>
        /// </summary>
        public int GuardbandToleranceError {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.GuardbandToleranceError)); }
            set { SetPropertyValue(MetcalIniKey.GuardbandToleranceError, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the HelpDirectory setting.</para>
        /// <para>The location of the help directory.</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string HelpDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.HelpDirectory); }
            set { SetPropertyValue(MetcalIniKey.HelpDirectory, value); }
        }

        /// <summary>
        /// <para>If set to 1, the results list will highlight steps that failed or used a frequency or range specification fallback mechanism, and also highlight skipped test run resource requirements that were not verified.</para>
        /// <para>User can clear highlighting by clicking on the grid background. If set to 0, no highlighting is performed.</para>
        /// </summary>
        public bool HighlightStepInPostTestList {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.HighlightStepInPostTestList); }
            set { SetPropertyValueBoolean(MetcalIniKey.HighlightStepInPostTestList, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the HP34401A_SrqSdc setting.</para>
        /// <para>[12] Specifies device clear to be used on HP 34401A SRQ response timeout. </para>
        /// <para>Default is OFF.</para>
        /// </summary>
        public bool HP34401A_SrqSdc {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.HP34401A_SrqSdc); }
            set { SetPropertyValueBoolean(MetcalIniKey.HP34401A_SrqSdc, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the HP34420A_SrqSdc setting.</para>
        /// <para>[8] Specifies device clear to be used on HP 34420A SRQ response timeout.</para>
        /// <para>Default is OFF for 34470A and ON for 34420A or 34411A.</para>
        /// </summary>
        public bool HP34420A_SrqSdc {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.HP34420A_SrqSdc); }
            set { SetPropertyValueBoolean(MetcalIniKey.HP34420A_SrqSdc, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the HP8901_DataAvailableTimeoutSeconds setting.</para>
        /// <para>Specifies the amount of time to wait for Data Available in a Serial Modulation Analyzer measurement. A Default value of 8.0 provided for legacy document</para>
        /// </summary>
        public double HP8901_DataAvailableTimeoutSeconds {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.HP8901_DataAvailableTimeoutSeconds))); }
            set { SetPropertyValue(MetcalIniKey.HP8901_DataAvailableTimeoutSeconds, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the HP8903_ModelSuffix setting.</para>
        /// <para>Added by request of CUSTOMER for some HP 8903B units </para>
        /// <para>that send a response that our Interface does not recognize.</para>
        /// <para>Generally defaults to 0.  Set to 1 to ignore this issue.</para>
        /// </summary>
        public int HP8903_ModelSuffix {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.HP8903_ModelSuffix)); }
            set { SetPropertyValue(MetcalIniKey.HP8903_ModelSuffix, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the IEEEDmaChannels setting.</para>
        /// <para>[13] DMA channels to use with IEEE-488 devices.</para>
        /// <para>Typically not set by the user, except by Selmetra engineering. Complex types already known and understood to the Interface Framework should not be changed.  It is unclear why this setting includes DMA channels for type HP330. </para>
        /// <para>This value is (hard coded) limited to valid values as decoded into IEEEDeviceDmaType type.</para>
        /// </summary>
        public string IEEEDmaChannels {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.IEEEDmaChannels); }
            set { SetPropertyValue(MetcalIniKey.IEEEDmaChannels, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the IEEEDemoPrompt setting.</para>
        /// <para>[9] Provides a semi-colon (";") multiple option choice prompting list for choosing IEEE-488 instrument model to demo.</para>
        /// </summary>
        public bool IEEEDemoPrompt {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.IEEEDemoPrompt); }
            set { SetPropertyValueBoolean(MetcalIniKey.IEEEDemoPrompt, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the IEEEIoAddress setting.</para>
        /// <para>[10] IEEE-488 IO address range.  Typically includes digits 0-30, but other values are possible. </para>
        /// <para>MULTI default, 0:30 </para>
        /// <para>SINGLE default, GPIB1</para>
        /// </summary>
        public string IEEEIoAddress {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.IEEEIoAddress); }
            set { SetPropertyValue(MetcalIniKey.IEEEIoAddress, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the IEEEQueryDelay setting.</para>
        /// <para>[10] Time delay interval between a command write and the response to a query in microseconds.</para>
        /// </summary>
        public int IEEEQueryDelay {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.IEEEQueryDelay)); }
            set { SetPropertyValue(MetcalIniKey.IEEEQueryDelay, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the InCalibrationRequired setting.</para>
        /// <para>[14] If false, skips testrun and processing zerospan instructions</para>
        /// <para>If set, the application will refuse to start if a calibration input file is not specified on the command line. This mode is applied when creating preloads or other MET/CAL test files that only report UUT documents.</para>
        /// </summary>
        public bool InCalibrationRequired {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.InCalibrationRequired); }
            set { SetPropertyValueBoolean(MetcalIniKey.InCalibrationRequired, value); }
        }

        /// <summary>
        /// <para>Gets the value of the IncrementProjectVersion setting.</para>
        /// <para>Toggle whether cal version uses project version numbering.</para>
        /// </summary>
        public bool IncrementProjectVersion {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.IncrementProjectVersion); }
        }

        /// <summary>
        /// <para>Gets the value of the InsertPointsChunkSize setting.</para>
        /// <para>Size of chunks used to insert data into the database.</para>
        /// </summary>
        public int InsertPointsChunkSize {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.InsertPointsChunkSize)); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the InstrumentConfigurationFile setting.</para>
        /// <para>[13] The configuration file that contains complex instrument test state configurations.   </para>
        /// <para>This filename or relative path is added to the "STORAGE" files setting.</para>
        /// </summary>
        public string InstrumentConfigurationFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.InstrumentConfigurationFile); }
            set { SetPropertyValue(MetcalIniKey.InstrumentConfigurationFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the InstrumentInformationBaseFileName setting.</para>
        /// <para>Prefix for instrument parameter file name used by</para>
        /// <para>InstrumentTestState.xml file.</para>
        /// </summary>
        public string InstrumentInformationBaseFileName {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.InstrumentInformationBaseFileName); }
            set { SetPropertyValue(MetcalIniKey.InstrumentInformationBaseFileName, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the InstrumentInformationDirectory setting.</para>
        /// <para>Specifies the location in the file structure that contains
        /// the instrument test state configuration "slave" files (referenced by
        /// InstrumentTestState.xml as part of instrument parameter file and guardband
        /// configuration.)</para>
        /// </summary>
        public string InstrumentInformationDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.InstrumentInformationDirectory); }
            set { SetPropertyValue(MetcalIniKey.InstrumentInformationDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the InstrumentTestMode setting.</para>
        /// <para>Sets the default for all instruments instrument test state.
        /// If zero is specified here, only Accuracy Factors as defined in the UUT
        /// worksheets will be used. If one is specified here, only Time Variant Factors, if any
        /// will be used. If two is specified here, only stability or tolerance values
        /// (as defined in the UUT worksheets) will be used. One that uses the value
        /// three will be best accuracy, and use the worst case of the maintained range
        /// of the standard.</para>
        /// </summary>
        public int InstrumentTestMode {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.InstrumentTestMode)); }
            set { SetPropertyValue(MetcalIniKey.InstrumentTestMode, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the KConfidence setting.</para>
        /// <para>Specifies K Confidence Level for sensor log record. If not specified, defaults to 2.</para>
        /// </summary>
        public int KConfidence {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.KConfidence)); }
            set { SetPropertyValue(MetcalIniKey.KConfidence, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Keithley2000_SrqSdc setting.</para>
        /// <para>Specifies device clear to be used on Keithley 2000 SRQ
        /// response timeout. Default is OFF.</para>
        /// </summary>
        public bool Keithley2000_SrqSdc {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.Keithley2000_SrqSdc); }
            set { SetPropertyValueBoolean(MetcalIniKey.Keithley2000_SrqSdc, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Keithley200x_SrqSdc setting.</para>
        /// <para>[7] Specifies device clear to be used on Keithley 2400, 2002, 2001, and 182A SRQ response timeout. </para>
        /// <para>Default is OFF.</para>
        /// </summary>
        public bool Keithley200x_SrqSdc {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.Keithley200x_SrqSdc); }
            set { SetPropertyValueBoolean(MetcalIniKey.Keithley200x_SrqSdc, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the LegacyResultSortRemarksFix setting.</para>
        /// <para>If this key is present in the INI file and set to 0, the
        /// Monte Carlo results will (incorrectly) not be able to be sorted by Remark
        /// as the user might intuitively expect to be able to do.</para>
        /// </summary>
        public bool LegacyResultSortRemarksFix {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.LegacyResultSortRemarksFix); }
            set { SetPropertyValueBoolean(MetcalIniKey.LegacyResultSortRemarksFix, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the LogFileSizeLimitBytes setting.</para>
        /// <para>MET/CAL application log file size limit in bytes.</para>
        /// </summary>
        public int LogFileSizeLimitBytes {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.LogFileSizeLimitBytes)); }
            set { SetPropertyValue(MetcalIniKey.LogFileSizeLimitBytes, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the LoggingAge setting.</para>
        /// <para>[6] This sets the days of age before log files are taken out of service. </para>
        /// <para>Setting this key to zero removes this constraint.</para>
        /// </summary>
        public int LoggingAge {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.LoggingAge)); }
            set { SetPropertyValue(MetcalIniKey.LoggingAge, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the LoggingLevel setting.</para>
        /// <para>[0] This value is used to subset the log messages.</para>
        /// <para>Messages with a level value less than this setting will not be logged.  MET/CAL must be restarted for this setting to have an effect.</para>
        /// <para>Allowable values in order of increasing message volume are Critical, Error, Warning, Notice, Info, Debug, and Trace.</para>
        /// </summary>
        public LogVerbosity LoggingLevel {
            get {
                LogVerbosity value;
                if (Enum.TryParse<LogVerbosity>(GetCurrentOrDefaultPropertyValue(MetcalIniKey.LoggingLevel), out value)) {
                    return value;
                }

                // Text that does not parse as LogVerbosity reads as Debug.
                return LogVerbosity.Debug;
            }
            // The enum description is stored, not its name, so the getter parses the stored text
            // with Enum.TryParse.
            set { SetPropertyValue(MetcalIniKey.LoggingLevel, value.GetEnumDescription()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the MathConversionPrecision setting.</para>
        /// <para>Specifies the decimal saved when performing math conversions on PSE's numeric correction factors.  Defaults to 0.</para>
        /// </summary>
        public int MathConversionPrecision {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.MathConversionPrecision)); }
            set { SetPropertyValue(MetcalIniKey.MathConversionPrecision, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the MathFileDirectory setting.</para>
        /// <para>[9] Directory location where mathematical uncertainty files are stored. </para>
        /// <para>This value is resolved using paths relative to the PXE_XML_DIR file structure.  An additional method of resolution, the PXE_MATH_MAP that maps from the document name to the math file name, is no longer supported.  This setting is not to be confused with the MET/CAL math directory that governs the location of correction factors.</para>
        /// </summary>
        public string MathFileDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.MathFileDirectory); }
            set { SetPropertyValue(MetcalIniKey.MathFileDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the MeasurementUncertaintyConfigurationFile setting.</para>
        /// <para>[10] The configuration file that contains ascension uncertainty rules.  This filename or relative path is added to the &quot;STORAGE&quot; files setting.</para>
        /// </summary>
        public string MeasurementUncertaintyConfigurationFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.MeasurementUncertaintyConfigurationFile); }
            set { SetPropertyValue(MetcalIniKey.MeasurementUncertaintyConfigurationFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the MeasurementUncertaintyFile setting.</para>
        /// <para>[11] The MET/CAL ascension uncertainty file.  May be specified with and authority using path prefixing (e.g. http://accuracy/stdx.mua)  Specifying a null value here suppresses the presence of uncertainty budgets in the .xml output.</para>
        /// </summary>
        public string MeasurementUncertaintyFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.MeasurementUncertaintyFile); }
            set { SetPropertyValue(MetcalIniKey.MeasurementUncertaintyFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the MeasurementUncertaintyFileFormat setting.</para>
        /// <para>[11] The file format in which the uncertainty file is written.</para>
        /// </summary>
        public int MeasurementUncertaintyFileFormat {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.MeasurementUncertaintyFileFormat)); }
            set { SetPropertyValue(MetcalIniKey.MeasurementUncertaintyFileFormat, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the MeasureOnly setting.</para>
        /// <para>[15] If true, any set handler command in the document will be ignored, and only query handlers will be executed.</para>
        /// <para>In addition, MTD will not apply time or temperature stability requirements to the Test Run</para>
        /// <para>File.</para>
        /// </summary>
        public bool MeasureOnly {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.MeasureOnly); }
            set { SetPropertyValueBoolean(MetcalIniKey.MeasureOnly, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the MetConnectServerUrl setting.</para>
        /// <para>MetConnect service url.</para>
        /// </summary>
        public string MetConnectServerUrl {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.MetConnectServerUrl); }
            set { SetPropertyValue(MetcalIniKey.MetConnectServerUrl, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the VellaVanServerUrl setting.</para>
        /// <para>VellaVan service url.</para>
        /// </summary>
        public string VellaVanServerUrl {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.VellaVanServerUrl); }
            set { SetPropertyValue(MetcalIniKey.VellaVanServerUrl, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Model9100_Manufacturer setting.</para>
        /// <para>Specifies the manufacturer's model to be identified by the Selmetra9100_IndicesBloodhound.exe </para>
        /// <para>and its associated file 9100Singlet_Indices.txt that can be placed in the STORAGE location, or the common share. </para>
        /// <para>Implemented as part of the 2.14 InterfaceFramework, a new executable file Selmetra9100_IndicesBloodhound.exe will read a STORAGE_ or shared 9100Singlet_Indices.txt file that may be created by a user.  This file updates the VariableFile which controls the bundles and windows per frequency setting that determines the number of breadcrumbs placed by the SPECS.EXE (AccuracyTestInterface) bloodhound. It also initializes a special series of FILE_WRITE handlers matching the 9100 INDECES_KEY into an EXTERNAL data set, ready to be read out by Selmetra9100 and</para>
        /// <para>reapplied to allow user control over which option indices are being read as part of a test run.  The 9100Singlet file is also used to conditionally prevent opening all bundles in a single open bundle for number of bundles not containing singlets </para>
        /// </summary>
        public string Model9100_Manufacturer {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.Model9100_Manufacturer); }
            set { SetPropertyValue(MetcalIniKey.Model9100_Manufacturer, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Model9100_NearCalibrationDueSrq setting.</para>
        /// <para>Enable 9100 PAST/NEAR.  Used by the Selmetra9100 instrument Interface only. </para>
        /// <para>In 2.14 it was discovered that there is a SRQ configuration that provides an indication that one of the options is close to being calibration expired. </para>
        /// <para>This configuration can be enabled by turning on this setting.</para>
        /// </summary>
        public bool Model9100_NearCalibrationDueSrq {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.Model9100_NearCalibrationDueSrq); }
            set { SetPropertyValueBoolean(MetcalIniKey.Model9100_NearCalibrationDueSrq, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Model9100_PastCalibrationDueSrq setting.</para>
        /// <para>Enable 9100 SRQ for PAST CHECK.  Used by the Selmetra9100 instrument Interface only. </para>
        /// <para>If this setting is set ON and one of the 9100s has PAST CHECK set, the MET/CAL InterfaceFramework will request immediate attention from the 9100 which then supersedes all other instrument attentions for deferred evaluation of the attention. If unset in a system that has past calibration date issues, the Selmetra 9100 could take longer to complete Zerospans, detect key conditions and serial poll for SRQ. </para>
        /// <para>It is not clear if this setting has been used before at the time of its  introduction at 2.14</para>
        /// </summary>
        public bool Model9100_PastCalibrationDueSrq {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.Model9100_PastCalibrationDueSrq); }
            set { SetPropertyValueBoolean(MetcalIniKey.Model9100_PastCalibrationDueSrq, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Model9500_Manufacturer setting.</para>
        /// <para>Specifies the manufacturer's model to be identified by the Selmetra9500_IndicesBloodhound.exe.  </para>
        /// <para>Implemented as part of the 2.14(9100)Interface Framework, a new executable file Selmetra9100_IndicesBloodhound.exe will read a STORAGE_ or shared 9100Singlet_Indices.txt file that may be created by a user.  This file updates the VariableFile which controls the bundles and windows per frequency setting that determines the number of breadcrumbs placed by the SPECS.EXE (AccuracyTestInterface) bloodhound. </para>
        /// <para>For 9500, this file is not supported. </para>
        /// </summary>
        public string Model9500_Manufacturer {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.Model9500_Manufacturer); }
            set { SetPropertyValue(MetcalIniKey.Model9500_Manufacturer, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Model9500_NearCalibrationDueSrq setting.</para>
        /// <para>Enable 9500 NEAR.  Used by the Selmetra9500 instrument Interface only. </para>
        /// <para>In 2.14 it was discovered that there is a SRQ configuration that provides an indication that the system is close to being calibration expired. This configuration can be enabled by turning on this setting.</para>
        /// </summary>
        public bool Model9500_NearCalibrationDueSrq {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.Model9500_NearCalibrationDueSrq); }
            set { SetPropertyValueBoolean(MetcalIniKey.Model9500_NearCalibrationDueSrq, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Model9500_PastCalibrationDueSrq setting.</para>
        /// <para>Enable 9500 SRQ for PAST CHECK.  Used by the Selmetra9500 instrument Interface only. </para>
        /// <para>If this setting is set ON and the 9500 has PAST CHECK set, the MET/CAL InterfaceFramework will request immediate attention from the 9500. If unset in a system that has past calibration date issues, the Selmetra 9500 could take longer to complete Zerospans, detect key conditions and serial poll for SRQ. </para>
        /// <para>It is not clear if this setting has been used before at the time of its  introduction at 2.14</para>
        /// </summary>
        public bool Model9500_PastCalibrationDueSrq {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.Model9500_PastCalibrationDueSrq); }
            set { SetPropertyValueBoolean(MetcalIniKey.Model9500_PastCalibrationDueSrq, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the NumberOfMeasurements setting.</para>
        /// <para>INI file key for the default number of measurements to make for averaging.</para>
        /// <para>Restricted range 1-20</para>
        /// </summary>
        public int NumberOfMeasurements {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.NumberOfMeasurements)); }
            set { SetPropertyValue(MetcalIniKey.NumberOfMeasurements, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the NumberOfMeasurementsToThrowAway setting.</para>
        /// <para>INI file key for the default number of measurements to throw away before averaging.</para>
        /// </summary>
        public int NumberOfMeasurementsToThrowAway {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.NumberOfMeasurementsToThrowAway)); }
            set { SetPropertyValue(MetcalIniKey.NumberOfMeasurementsToThrowAway, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the NumberOfSignificantDigits setting.</para>
        /// <para>INI file key for the default number of significant digits to display or print within Calibration results as applicable. This value can then be further constrained by other options, allowed digit space, or a test tolerance.</para>
        /// </summary>
        public int NumberOfSignificantDigits {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.NumberOfSignificantDigits)); }
            set { SetPropertyValue(MetcalIniKey.NumberOfSignificantDigits, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the NumberOfSignificantDigitsTestRunNRegWindow setting.</para>
        /// <para>Specifies the default number of digits in a TestRun N Reg window.   This can be used to configure the WindowSize in the OPM instrument level.</para>
        /// </summary>
        public int NumberOfSignificantDigitsTestRunNRegWindow {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.NumberOfSignificantDigitsTestRunNRegWindow)); }
            set { SetPropertyValue(MetcalIniKey.NumberOfSignificantDigitsTestRunNRegWindow, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the OutOfToleranceLimit setting.</para>
        /// <para>[6] This setting limits the value of the OutOfToleranceFraction option found in the GUARDBAND instruction, which is given as an option for each procedure.  This INI file setting is provided in case the value of 10% (commonly used) is not acceptible.  For example, OutOfToleranceFraction might be 20%, but the OutOfToleranceLimit (this setting) might be 12.5%.  In that case, calculations for guardbanding would be based on an OutOfToleranceFraction of 12.5% instead.  Note that this setting is disabled by default.</para>
        /// </summary>
        public double OutOfToleranceLimit {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.OutOfToleranceLimit))); }
            set { SetPropertyValue(MetcalIniKey.OutOfToleranceLimit, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PartialPathsRelativeToAccuracyDirectory setting.</para>
        /// <para>Experiential option</para>
        /// <para>If set true, partial paths typically relative to the storage directory will be intepretted as relative to the accuracy directory.</para>
        /// </summary>
        public bool PartialPathsRelativeToAccuracyDirectory {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PartialPathsRelativeToAccuracyDirectory); }
            set { SetPropertyValueBoolean(MetcalIniKey.PartialPathsRelativeToAccuracyDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PassAt100PercentTestTolerance setting.</para>
        /// <para>[16] "True" specifies PASS Requirements to the test tolerance of up to 100% </para>
        /// </summary>
        public bool PassAt100PercentTestTolerance {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PassAt100PercentTestTolerance); }
            set { SetPropertyValueBoolean(MetcalIniKey.PassAt100PercentTestTolerance, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PassPrompt setting.</para>
        /// <para>[1] A semi-colon (";") delimited list of user prompts to display when the end of a calibration is reached indicating sufficient UUT conditions.</para>
        /// </summary>
        public string PassPrompt {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.PassPrompt); }
            set { SetPropertyValue(MetcalIniKey.PassPrompt, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PhilipsPM668X_SrqDelay setting.</para>
        /// <para>Specifies how long for the PM6665/6 to wait before sending the SRQ instead of Done. Defaults to 0.</para>
        /// </summary>
        public int PhilipsPM668X_SrqDelay {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.PhilipsPM668X_SrqDelay)); }
            set { SetPropertyValue(MetcalIniKey.PhilipsPM668X_SrqDelay, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PhilipsPM668X_SrqSdc setting.</para>
        /// <para>Specifies device clear to be used on Philips/Selmetra PM6664/66 SRQ response timeout.  Default is OFF.</para>
        /// </summary>
        public bool PhilipsPM668X_SrqSdc {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PhilipsPM668X_SrqSdc); }
            set { SetPropertyValueBoolean(MetcalIniKey.PhilipsPM668X_SrqSdc, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PhilipsPM668X_UseV611Method setting.</para>
        /// <para>If set to true, this prevents the use of V700 460-0x method RI_OPEN when more than 61 1 is sent.  Default is true.  If set false, V500 comparison methods will be used.</para>
        /// </summary>
        public bool PhilipsPM668X_UseV611Method {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PhilipsPM668X_UseV611Method); }
            set { SetPropertyValueBoolean(MetcalIniKey.PhilipsPM668X_UseV611Method, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PictureDirectory setting.</para>
        /// <para>[17] The directory containing UUT Precleanup Pictures used to control UUT state.</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string PictureDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.PictureDirectory); }
            set { SetPropertyValue(MetcalIniKey.PictureDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_Selmetra45 setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_Selmetra45 {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra45); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra45, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_Selmetra5790A setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_Selmetra5790A {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra5790A); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra5790A, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_Selmetra8505A setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_Selmetra8505A {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra8505A); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra8505A, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_Selmetra8506A setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_Selmetra8506A {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra8506A); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra8506A, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_Selmetra8842A setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_Selmetra8842A {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra8842A); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra8842A, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_Selmetra8920A setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_Selmetra8920A {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra8920A); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_Selmetra8920A, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_HP34401A setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_HP34401A {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_HP34401A); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_HP34401A, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_HP34420A setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_HP34420A {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_HP34420A); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_HP34420A, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_HP3458A setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_HP3458A {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_HP3458A); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_HP3458A, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_Keithley2000 setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_Keithley2000 {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_Keithley2000); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_Keithley2000, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_Keithley2001 setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_Keithley2001 {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_Keithley2001); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_Keithley2001, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_Keithley2002 setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_Keithley2002 {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_Keithley2002); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_Keithley2002, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PostTestFunction_PhilipsPM6666 setting.</para>
        /// <para>Whether to perform post-testrun functions for this instrument</para>
        /// </summary>
        public bool PostTestFunction_PhilipsPM6666 {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PostTestFunction_PhilipsPM6666); }
            set { SetPropertyValueBoolean(MetcalIniKey.PostTestFunction_PhilipsPM6666, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PowerOnSrq setting.</para>
        /// <para>Specifies the SRQ to use as the power-on SRQ</para>
        /// </summary>
        public int PowerOnSrq {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.PowerOnSrq)); }
            set { SetPropertyValue(MetcalIniKey.PowerOnSrq, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PreTestPrompt setting.</para>
        /// <para>[1] A semi-colon (";") delimited list of user prompts to display right before the testrun, but after MET/CAL has made all UUT-independent state and connection changes.   </para>
        /// <para>To specify a timeout, separate the prompt message and the timeout with a colon (":") (e.g. "Continue now?:30" with a 30 second timeout).</para>
        /// </summary>
        public string PreTestPrompt {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.PreTestPrompt); }
            set { SetPropertyValue(MetcalIniKey.PreTestPrompt, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ProcedureDirectory setting.</para>
        /// <para>Specifies the path to the main procedure (PXE) files. This location must be writable if the SAVE ACQ option is used. It must also be the same location as the instrument database (.sdb) file.</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string ProcedureDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ProcedureDirectory); }
            set { SetPropertyValue(MetcalIniKey.ProcedureDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ProcedureHeaderDateFormat setting.</para>
        /// <para>Date format used for the procedure header date.</para>
        /// <para>Default is ISO8601 if this key is not specified.</para>
        /// </summary>
        public string ProcedureHeaderDateFormat {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ProcedureHeaderDateFormat); }
            set { SetPropertyValue(MetcalIniKey.ProcedureHeaderDateFormat, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ProcedureHeaderIncludeTimeWithDate setting.</para>
        /// <para>Whether the procedure header date also includes the time.</para>
        /// </summary>
        public bool ProcedureHeaderIncludeTimeWithDate {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ProcedureHeaderIncludeTimeWithDate); }
            set { SetPropertyValueBoolean(MetcalIniKey.ProcedureHeaderIncludeTimeWithDate, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ProcedureSelectionMode setting.</para>
        /// <para>[18] Controls the default mode applied to procedure and section selection on the instruments tab.  May be disabled (0), or selectable to search one-level deep (1) or all levels deep for procedures and sections, relative to the ProcedurePath.</para>
        /// <para>Controls the Procedure and Section selection on the instruments page. 
        /// Options are APPLY TO  ONLY TOP LEVEL (1)  or APPLY TO ALL BELOW TOP LEVEL (2)  KEY: TESTRUN_SCAN_PROCEDURES</para>
        /// </summary>
        public int ProcedureSelectionMode {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.ProcedureSelectionMode)); }
            set { SetPropertyValue(MetcalIniKey.ProcedureSelectionMode, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ProcedureTitleLeft setting.</para>
        /// <para>[10] Specifies the left half of the Title display in the procedure selection tab, in XML format. </para>
        /// </summary>
        public string ProcedureTitleLeft {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ProcedureTitleLeft); }
            set { SetPropertyValue(MetcalIniKey.ProcedureTitleLeft, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ProcedureTitleRight setting.</para>
        /// <para>[11] Specifies the right half of the Title display in the procedure selection tab.  </para>
        /// <para>Keywords from the PXE document enclosed in % % are converted to appropriate text.</para>
        /// </summary>
        public string ProcedureTitleRight {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ProcedureTitleRight); }
            set { SetPropertyValue(MetcalIniKey.ProcedureTitleRight, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PxeDirectory setting.</para>
        /// <para>[12] The directory containing currently available active
        /// procedures. Similar to PnpDir for PNPXCHNG, but for XML bundles. Actual path
        /// specified is contained in the PXE_XML_DIR environment variable documented in
        /// Procedure Configuration section.</para>
        /// <para>Since the entire set of PXE procedures will reside on the network, client program will not be able to stage one
        /// file at a time. All procedure updates made via the server web interface will supercede any files which are stale on the client.</para>
        /// </summary>
        public string PxeDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.PxeDirectory); }
            set { SetPropertyValue(MetcalIniKey.PxeDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ReferenceAccuracyFactor setting.</para>
        /// <para>[12] Percent of the uncertainty ratio to allow the addition of the uncertainty of the reference signal of a calibrator. </para>
        /// <para>Generally should be set to a value between .005 and 1.    </para>
        /// </summary>
        public double ReferenceAccuracyFactor {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.ReferenceAccuracyFactor))); }
            set { SetPropertyValue(MetcalIniKey.ReferenceAccuracyFactor, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RepeatInstrumentSetupInMemcMemcx setting.</para>
        /// <para>If set to 1, then for MEMC and MEMCX calibrations an Instrument setup box will be shown.  If set to 0, no box will be shown, and the test will simply run.</para>
        /// </summary>
        public bool RepeatInstrumentSetupInMemcMemcx {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.RepeatInstrumentSetupInMemcMemcx); }
            set { SetPropertyValueBoolean(MetcalIniKey.RepeatInstrumentSetupInMemcMemcx, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ResetMarksUserInstrumentAsUsed setting.</para>
        /// <para>Toggles whether the application sets "Use Instruments" checkbox for instruments selected on
        /// Instruments tab</para>
        /// </summary>
        public bool ResetMarksUserInstrumentAsUsed {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ResetMarksUserInstrumentAsUsed); }
            set { SetPropertyValueBoolean(MetcalIniKey.ResetMarksUserInstrumentAsUsed, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ResultColumnFoundLeftTemplateFile setting.</para>
        /// <para>[6] Filename for the column headings template for formatted printing when starting a new left page.  </para>
        /// <para>This filename or relative path is added to the "STORAGE" files setting.</para>
        /// </summary>
        public string ResultColumnFoundLeftTemplateFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ResultColumnFoundLeftTemplateFile); }
            set { SetPropertyValue(MetcalIniKey.ResultColumnFoundLeftTemplateFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ResultFilter setting.</para>
        /// <para>[14] Available filter name to use with the FILTERREP statement to filter found results in saved testrun documents. May also be used by interface frameworks or to override the ResultSaveMode to filter what is saved. </para>
        /// <para>Do not use with FORMATREP, or you will get double filtering.</para>
        /// </summary>
        public string ResultFilter {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ResultFilter); }
            set { SetPropertyValue(MetcalIniKey.ResultFilter, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ResultFoundLeftTemplateFile setting.</para>
        /// <para>[4] The default line-printer Found template page.  </para>
        /// <para>This filename or relative path is added to the "STORAGE" files setting.</para>
        /// </summary>
        public string ResultFoundLeftTemplateFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ResultFoundLeftTemplateFile); }
            set { SetPropertyValue(MetcalIniKey.ResultFoundLeftTemplateFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ResultPageFoundLeftTemplateFile setting.</para>
        /// <para>[5] Filename for the Page header printing when starting a new left page.  </para>
        /// <para>This filename or relative path is added to the "STORAGE" files setting.</para>
        /// </summary>
        public string ResultPageFoundLeftTemplateFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ResultPageFoundLeftTemplateFile); }
            set { SetPropertyValue(MetcalIniKey.ResultPageFoundLeftTemplateFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ResultSaveMode setting.</para>
        /// <para>[19] How much result data to save. </para>
        /// <para>Available INI values are 0 (Save All) and 1 (Save Faults Only). </para>
        /// <para>Save Faults only could be applied by setting "ResultFilter=out" externally.</para>
        /// <para>Defaults to save found/faults </para>
        /// </summary>
        public int ResultSaveMode {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.ResultSaveMode)); }
            set { SetPropertyValue(MetcalIniKey.ResultSaveMode, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ResumeDebuggingSearchAllIEEEBoards setting.</para>
        /// <para>Toggle whether GPIB debugging ALL-PRESTATE searches all IEEE interface boards</para>
        /// </summary>
        public bool ResumeDebuggingSearchAllIEEEBoards {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ResumeDebuggingSearchAllIEEEBoards); }
            set { SetPropertyValueBoolean(MetcalIniKey.ResumeDebuggingSearchAllIEEEBoards, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RevertToMemForMemcxNominal setting.</para>
        /// <para>If set, the nominal test type will be revered from MEMCX to MEMC for MEMC calibrations, otherwise they will be kept as MEMCX nominal target points.</para>
        /// </summary>
        public bool RevertToMemForMemcxNominal {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.RevertToMemForMemcxNominal); }
            set { SetPropertyValueBoolean(MetcalIniKey.RevertToMemForMemcxNominal, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RuntimePromptBeepGroups setting.</para>
        /// <para>Behavior of audible runtime prompt beeps.</para>
        /// </summary>
        public BeepGroupSettings RuntimePromptBeepGroups {
            get { return new BeepGroupSettings(GetCurrentOrDefaultPropertyValue(MetcalIniKey.RuntimePromptBeepGroups)); }
            set { SetPropertyValue(MetcalIniKey.RuntimePromptBeepGroups, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SafetyMode setting.</para>
        /// <para>[13] If set to 1, UUT connection and disconnection step description prompts will be displayed, even if the UUT connection state does not change.   </para>
        /// <para>If set to 2, prompts will always be skipped even if the UUT must be moved. </para>
        /// <para>If 0, prompt will only show when the connection state has changed.  This mode is not effective if an instrumentation conflict is generated.</para>
        /// </summary>
        public int SafetyMode {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SafetyMode)); }
            set { SetPropertyValue(MetcalIniKey.SafetyMode, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SelfCalibration setting.</para>
        /// <para>[16] Specifies the self-cal operation during zerospan.</para>
        /// <para>Note that:: Unlike many settings, the key name in the ini file is &quot;CF_SELF_CALIBRATION&quot; vs. &quot;SELF CALIBRATION&quot;. The key is retained here in this form to minimize backward compatibility issues.</para>
        /// </summary>
        public int SelfCalibration {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SelfCalibration)); }
            set { SetPropertyValue(MetcalIniKey.SelfCalibration, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SerialNumberCheck setting.</para>
        /// <para>[17] Specifies action to take when the name and serial number
        /// for the UUT do not match the name and serial number entered by the
        /// operator.</para>
        /// <para>Available values are  FORCE (1), STOP (2), PROMPT (3) and PASS
        /// (4).</para>
        /// </summary>
        public int SerialNumberCheck {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SerialNumberCheck)); }
            set { SetPropertyValue(MetcalIniKey.SerialNumberCheck, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SerialPollSlow setting.</para>
        /// <para>[18] Specifies the serial poll SRQ response time handling.</para>
        /// </summary>
        public int SerialPollSlow {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SerialPollSlow)); }
            set { SetPropertyValue(MetcalIniKey.SerialPollSlow, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SetPublishFileNameProperty setting.</para>
        /// <para>Toggles whether the publish request sets the xml file property with the testrun result file name</para>
        /// </summary>
        public string SetPublishFileNameProperty {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.SetPublishFileNameProperty); }
            set { SetPropertyValue(MetcalIniKey.SetPublishFileNameProperty, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SharedDirectory setting.</para>
        /// <para>[19] The shared directory structure containing MTD secondary
        /// files.</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string SharedDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.SharedDirectory); }
            set { SetPropertyValue(MetcalIniKey.SharedDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ShowProcedureSectionSelectionDialog setting.</para>
        /// <para>[2] Causes the MTD software to display a dialog prompting for manual
        /// selection of the procedure sections during procedure selection, prior to the
        /// procedure sections dialog. If false, the sections will still be picked.</para>
        /// </summary>
        public bool ShowProcedureSectionSelectionDialog {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ShowProcedureSectionSelectionDialog); }
            set { SetPropertyValueBoolean(MetcalIniKey.ShowProcedureSectionSelectionDialog, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ShowRemoveAllConnectionsMessage setting.</para>
        /// <para>Toggles whether the application shows a message while waiting for RemoveAllConnections to complete</para>
        /// </summary>
        public bool ShowRemoveAllConnectionsMessage {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ShowRemoveAllConnectionsMessage); }
            set { SetPropertyValueBoolean(MetcalIniKey.ShowRemoveAllConnectionsMessage, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ShowRequiredInstrumentsDialog setting.</para>
        /// <para>[20] Displays the required instruments dialog. Disabled instruments also display.</para>
        /// <para>0  Suppress optional instruments dialog, required instruments dialog, and reserved instruments dialog.</para>
        /// <para>2  Display optional instruments dialog, required instruments dialog, and reserved instruments dialog.     </para>
        /// </summary>
        public int ShowRequiredInstrumentsDialog {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.ShowRequiredInstrumentsDialog)); }
            set { SetPropertyValue(MetcalIniKey.ShowRequiredInstrumentsDialog, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ShowRequiredStandardBarcodePrompt setting.</para>
        /// <para>[21] Used to alert user to barcode go/no-go when autodiscovering standards.</para>
        /// </summary>
        public bool ShowRequiredStandardBarcodePrompt {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ShowRequiredStandardBarcodePrompt); }
            set { SetPropertyValueBoolean(MetcalIniKey.ShowRequiredStandardBarcodePrompt, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ShowWorkOrderNotesPrompt setting.</para>
        /// <para>[22] Toggles Work Order notes popup.  Popup appears if WorkOrder text is recognize as MobileCal type (starts with "MOBILE#"), and also has notes.</para>
        /// </summary>
        public bool ShowWorkOrderNotesPrompt {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ShowWorkOrderNotesPrompt); }
            set { SetPropertyValueBoolean(MetcalIniKey.ShowWorkOrderNotesPrompt, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PromptToSelectDownloadLocation setting.</para>
        /// <para>When enabled, user will be prompted to select a download directory when downloading records</para>
        /// </summary>
        public bool PromptToSelectDownloadLocation {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.PromptForDownloadLocation); }
            set { SetPropertyValueBoolean(MetcalIniKey.PromptForDownloadLocation, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ShowInstrumentsCollapsed setting.</para>
        /// <para>[23] Determine whether the categories on the instruments page are expanded or collapsed upon page load</para>
        /// </summary>
        public bool ShowInstrumentsCollapsed {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ShowInstrumentsCollapsed); }
            set { SetPropertyValueBoolean(MetcalIniKey.ShowInstrumentsCollapsed, value); }
        }

        /// <summary>
        /// <para>Gets the value of the SplashScreenDisplayTimeMilliSeconds setting.</para>
        /// <para>Amount of time in milliseconds that the splashscreen is displayed during the Client application load.</para>
        /// </summary>
        public int SplashScreenDisplayTimeMilliSeconds {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SplashScreenDisplayTimeMilliSeconds)); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SrqDelay setting.</para>
        /// <para>Time delay interval in msec for SRQ polling.</para>
        /// </summary>
        public int SrqDelay {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SrqDelay)); }
            set { SetPropertyValue(MetcalIniKey.SrqDelay, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SrqHoldOff setting.</para>
        /// <para>[23] Time in seconds that the AccuracyTestInterface (MTD SPECS) will allow an instrument to continue to send a holdoff SRQ.</para>
        /// </summary>
        public int SrqHoldOff {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SrqHoldOff)); }
            set { SetPropertyValue(MetcalIniKey.SrqHoldOff, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SrqRetry setting.</para>
        /// <para>This key defines the number of SRQ response timeouts to allow
        /// before fault handling (0 implies immediately) Instrument Interface
        /// implementation should add this number to the SrqTimeout for polling in the
        /// device's configure/setup/Online routine.</para>
        /// </summary>
        public int SrqRetry {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SrqRetry)); }
            set { SetPropertyValue(MetcalIniKey.SrqRetry, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the Storage setting.</para>
        /// <para>[24] This setting specifies a (comma-delimited and
        /// quote-enclosed) set of paths where files (like PXE, specification, template,
        /// IENV_ family files) may be found. These paths are searched in order. It is
        /// also used for various purposes in the test program.</para>
        /// <para>There is a limit on the total number of characters of all the paths
        /// together (not including comma and space), which is currently defined
        /// (UTIL.H) as MAX_PATH - 1 (259 characters).</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string Storage {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.Storage); }
            set { SetPropertyValue(MetcalIniKey.Storage, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the StudentsTFactor setting.</para>
        /// <para>[10] Specifies the t-factor to use in the (extremely deprecated) student's t-factor calculation.</para>
        /// <para>Values between 0 and 10</para>
        /// </summary>
        public double StudentsTFactor {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.StudentsTFactor))); }
            set { SetPropertyValue(MetcalIniKey.StudentsTFactor, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SupportLogFilePattern setting.</para>
        /// <para>File name pattern for log files.</para>
        /// </summary>
        public string SupportLogFilePattern {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.SupportLogFilePattern); }
            set { SetPropertyValue(MetcalIniKey.SupportLogFilePattern, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SupportMaxArchiveSize setting.</para>
        /// <para>Max number of archive files for log files</para>
        /// </summary>
        public int SupportMaxArchiveSize {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SupportMaxArchiveSize)); }
            set { SetPropertyValue(MetcalIniKey.SupportMaxArchiveSize, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SuppressErrorMessageWhenReferenceAccuracyZero setting.</para>
        /// <para>INI file setting to prevent a pop-up error message while adding tolerances with a zero value when the evaluator attempts to calculate the product of the reference accuracy and the tolerance.</para>
        /// </summary>
        public bool SuppressErrorMessageWhenReferenceAccuracyZero {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.SuppressErrorMessageWhenReferenceAccuracyZero); }
            set { SetPropertyValueBoolean(MetcalIniKey.SuppressErrorMessageWhenReferenceAccuracyZero, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SystemType setting.</para>
        /// <para>[10] Specifies the kind of Bloodhound and Output Tables that are used by the AccuracyTestInterface.</para>
        /// </summary>
        public int SystemType {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.SystemType)); }
            set { SetPropertyValue(MetcalIniKey.SystemType, value.ToString()); }
        }
        public string TestDescriptionDecimalSymbol {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.TestDescriptionDecimalSymbol); }
            set { SetPropertyValue(MetcalIniKey.TestDescriptionDecimalSymbol, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the TestDescriptionLeadingSpaces setting.</para>
        /// <para>[20] Controls whether step description has leading spaces.  If set to 1, the test results and post-test results list has leading zeros, otherwise influenced by indenting </para>
        /// <para>INI Setting NOLEADINGSPACES has more restrictive behavior, demanding use of TAB symbol to create indents.</para>
        /// <para>Result reports are NOT yet influenced</para>
        /// </summary>
        public bool TestDescriptionLeadingSpaces {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.TestDescriptionLeadingSpaces); }
            set { SetPropertyValueBoolean(MetcalIniKey.TestDescriptionLeadingSpaces, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the TestRunLocalVariableDisplayOption setting.</para>
        /// <para>[24] Specifies the action required within tables and templates use the LOCALVAR directive to reference this
        /// option's time domain variables.</para>
        /// </summary>
        public int TestRunLocalVariableDisplayOption {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.TestRunLocalVariableDisplayOption)); }
            set { SetPropertyValue(MetcalIniKey.TestRunLocalVariableDisplayOption, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the TestUncertaintyRatioLimit setting.</para>
        /// <para>[21] Specifies the overall test uncertainty ratio (TUR) required for the calibration test's results to be
        /// evaluated. If the TUR is below this limit, no form of PASS/FAIL will be
        /// returned with the uncertainty results. TUR as defined by (instrument_option
        /// span)/(UUT test point) * (tolerance 95%) / (measurement uncertainty 95%). The
        /// default value is to have exceedingly large TUR values evaluated, and is
        /// typically set at 0.</para>
        /// </summary>
        public double TestUncertaintyRatioLimit {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.TestUncertaintyRatioLimit))); }
            set { SetPropertyValue(MetcalIniKey.TestUncertaintyRatioLimit, LocalizationHelper.ReplaceDecimalSeparatorWithDot(value.ToString())); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ToleranceReference setting.</para>
        /// <para>[22] The tolerance (confidence) limit value to which test tolerances are referenced. </para>
        /// <para>Values can be 80, 90, or 95.  The default value if no key is specified is 95.</para>
        /// </summary>
        public int ToleranceReference {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.ToleranceReference)); }
            set { SetPropertyValue(MetcalIniKey.ToleranceReference, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the U2CalculationMethod setting.</para>
        /// <para>[15] The statistical method used to calculate the combined K=2 measurement uncertainity to apply in test results. </para>
        /// <para>Available values are WELCH_SATTERTHWAITE, which includes the effects of very small Type B sensititivities (4% or less) when evaluating measurement uncertainty and THREE_TO_ONE, which disregards such effects if the Type B source is less than 3 times the Type A source and defaults to RSS.</para>
        /// </summary>
        public int U2CalculationMethod {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.U2CalculationMethod)); }
            set { SetPropertyValue(MetcalIniKey.U2CalculationMethod, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UncertaintyFormat setting.</para>
        /// <para>[11] Controls the format of the uncertainty numbers (integer or float). </para>
        /// <para>0: integer 1: float ON/OFF controlling formatting of uncertainty results.</para>
        /// </summary>
        public int UncertaintyFormat {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.UncertaintyFormat)); }
            set { SetPropertyValue(MetcalIniKey.UncertaintyFormat, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UnitControlMethod setting.</para>
        /// <para>[14] Specifies the preference for controling units on instruments via IEEE-488 command strings when possible</para>
        /// </summary>
        public int UnitControlMethod {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.UnitControlMethod)); }
            set { SetPropertyValue(MetcalIniKey.UnitControlMethod, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UseInterCharDelayForRs232 setting.</para>
        /// <para>Dictates whether inter-character delay should be used by
        /// the serial port.</para>
        /// </summary>
        public bool UseInterCharDelayForRs232 {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.UseInterCharDelayForRs232); }
            set { SetPropertyValueBoolean(MetcalIniKey.UseInterCharDelayForRs232, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UseLargestToleranceWhenUiEqualsSa setting.</para>
        /// <para>[15] Use UI when greater than Sa. </para>
        /// <para>Set to '1' to always use the two sigma uncertainty over the stated accuracy  (Sa) when a test is performed in a range with largest uncertainty. </para>
        /// <para>[15] Default value of '0' will use the 95% confidence uncertainty.</para>
        /// </summary>
        public bool UseLargestToleranceWhenUiEqualsSa {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.UseLargestToleranceWhenUiEqualsSa); }
            set { SetPropertyValueBoolean(MetcalIniKey.UseLargestToleranceWhenUiEqualsSa, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UserCurrentWorkingDirectory setting.</para>
        /// <para>Default client start working directory</para>
        /// </summary>
        public string UserCurrentWorkingDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.UserCurrentWorkingDirectory); }
            set { SetPropertyValue(MetcalIniKey.UserCurrentWorkingDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UserDataDirectory setting.</para>
        /// <para>Specifies directory, relative to currently active
        /// authority, where non-managed data for test software and interfaces should be
        /// stored.</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string UserDataDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.UserDataDirectory); }
            set { SetPropertyValue(MetcalIniKey.UserDataDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UserProgramDirectory setting.</para>
        /// <para>Specifies directory, relative to currently active authority, where
        /// customer-supplied programs and supporting files should be stored.</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string UserProgramDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.UserProgramDirectory); }
            set { SetPropertyValue(MetcalIniKey.UserProgramDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UserProgramExitCode setting.</para>
        /// <para>[16] User Holding Program Abort Specified Boolean</para>
        /// <para>Controls the dependency of successful operation to the UHP exit code.  If set true, PASS indications of the result of the UHP exit code must be registered or the process will be aborted.  If the UHP exit code is a failure, then the UUT will be deemed not to have passed.</para>
        /// <para>If set to false, any exit code will result in a PASS.</para>
        /// </summary>
        public bool UserProgramExitCode {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.UserProgramExitCode); }
            set { SetPropertyValueBoolean(MetcalIniKey.UserProgramExitCode, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UseStudentsT setting.</para>
        /// <para>[9] Applies the student's t-factor to the range value in the calculation of the 95% confidence performance under calibration.</para>
        /// <para>Controls inclusion of StudentsTFactor in calculations. Uses only the range value to normalize the tolerance and uncertainty before performing the ratio of the two.</para>
        /// </summary>
        public bool UseStudentsT {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.UseStudentsT); }
            set { SetPropertyValueBoolean(MetcalIniKey.UseStudentsT, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the VariableFile setting.</para>
        /// <para>[14] The file containing the time domain description of the Selmetra 9100 Multisinglets in an OUT of Tolerance Predictor instrument option change window </para>
        /// <para>This filename or relative path is added to the "STORAGE" files setting.</para>
        /// </summary>
        public string VariableFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.VariableFile); }
            set { SetPropertyValue(MetcalIniKey.VariableFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the WelchSatterthwaite setting.</para>
        /// <para>[17] Controls use of Welch-Satterthwaite Effective Degrees of Freedom</para>
        /// <para>Use the Effective degrees of freedom in the U95% calculations.</para>
        /// </summary>
        public bool WelchSatterthwaite {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.WelchSatterthwaite); }
            set { SetPropertyValueBoolean(MetcalIniKey.WelchSatterthwaite, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the WorkstationDirectory setting.</para>
        /// <para>[25] Specifies the directory that contains the test client
        /// files (should generally be the same as the directory from which the test
        /// client is launched).</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string WorkstationDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.WorkstationDirectory); }
            set { SetPropertyValue(MetcalIniKey.WorkstationDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the WorkstationId setting.</para>
        /// <para>[26] Specifies the workstation info for this local workstation.   </para>
        /// <para>Must only contain letters, digits, hyphens (-), underscores (_), or spaces.</para>
        /// </summary>
        public string WorkstationId {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.WorkstationId); }
            set { SetPropertyValue(MetcalIniKey.WorkstationId, value); }
        }
        public string BrowserLanguage {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.BrowserLanguage); }
            set { SetPropertyValue(MetcalIniKey.BrowserLanguage, value); }
        }

        /// <summary>
        /// <para>Gets a value indicating whether [show language tags].</para>
        /// <para>The "showlanguagetags" value controls whether to show the translation tags in the UI labels.</para>
        /// </summary>
        public bool ShowLanguageTags {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.ShowLanguageTags); }
        }
        public string UiLanguage {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.UiLanguage); }
            set { SetPropertyValue(MetcalIniKey.UiLanguage, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ProcedureStatus setting.</para>
        /// <para>Specifies the desired Procedure Status for new documents.</para>
        /// </summary>
        public string ProcedureStatus {
            get {
                return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ProcedureStatus);
            }
            set {
                SetPropertyValue(MetcalIniKey.ProcedureStatus, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets the value of the SimulationMode setting.</para>
        /// <para>Specifies the simulation mode, which is used to test the software and build result files without access to instruments, or with access to instruments with full test functionality.</para>
        /// </summary>
        public string SimulationMode {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.SimulationMode); }
            set { SetPropertyValue(MetcalIniKey.SimulationMode, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the ConfigurationChangesMade setting.</para>
        /// <para>[27] Specifies identification of the software making
        /// configuration changes to the INI file.</para>
        /// </summary>
        public string ConfigurationChangesMade {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.ConfigurationChangesMade); }
            set { SetPropertyValue(MetcalIniKey.ConfigurationChangesMade, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the TestRunMode setting.</para>
        /// </summary>
        public string TestRunMode {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.TestRunMode); }
            set { SetPropertyValue(MetcalIniKey.TestRunMode, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtAssetNumber setting.</para>
        /// <para>Specifies the asset number of the Relative Humidity and Temperature meter used for measurement of ambient laboratory conditions for testing processes.</para>
        /// </summary>
        public string RhtAssetNumber {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.RhtAssetNumber); }
            set { SetPropertyValue(MetcalIniKey.RhtAssetNumber, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtDataFile setting.</para>
        /// <para>Specifies the data file used to temporarily store the relative humidity and temperature readings.</para>
        /// </summary>
        public string RhtDataFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.RhtDataFile); }
            set { SetPropertyValue(MetcalIniKey.RhtDataFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtRuntimeUseEnabled setting.</para>
        /// <para>Specifies whether the Relative Humidity Temperature Meter will be used in this Test Run.</para>
        /// </summary>
        public bool RhtRuntimeUseEnabled {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.RhtRuntimeUseEnabled); }
            set { SetPropertyValueBoolean(MetcalIniKey.RhtRuntimeUseEnabled, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtFile setting.</para>
        /// </summary>
        public string RhtFile {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.RhtFile); }
            set { SetPropertyValue(MetcalIniKey.RhtFile, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtHumidityDelta setting.</para>
        /// <para>Specifies the allowed variation in humidity in % RH before the Testrun engine will refuse to run due to instability in the environment</para>
        /// </summary>
        public RhtData RhtHumidityDelta {
            get { return new RhtData(GetCurrentOrDefaultPropertyValue(MetcalIniKey.RhtHumidityDelta)); }
            set { SetPropertyValue(MetcalIniKey.RhtHumidityDelta, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtPort setting.</para>
        /// <para>Specifies serial port COM number for device communication</para>
        /// </summary>
        public int RhtPort {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.RhtPort)); }
            set { SetPropertyValue(MetcalIniKey.RhtPort, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtSerialNumber setting.</para>
        /// <para>Specifies the serial number of the Relative Humidity and Temperature meter used for measurement of ambient laboratory conditions for testing processes.</para>
        /// </summary>
        public string RhtSerialNumber {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.RhtSerialNumber); }
            set { SetPropertyValue(MetcalIniKey.RhtSerialNumber, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtTemperatureDelta setting.</para>
        /// <para>Specifies the allowed variation in temperature is kelvin before the Testrun engine will refuse to run due to instability in the environment</para>
        /// </summary>
        public RhtData RhtTemperatureDelta {
            get { return new RhtData(GetCurrentOrDefaultPropertyValue(MetcalIniKey.RhtTemperatureDelta)); }
            set { SetPropertyValue(MetcalIniKey.RhtTemperatureDelta, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtTimeLimit setting.</para>
        /// <para>Specifies the allowed variation in time before the Testrun engine will refuse to run due to stalling</para>
        /// </summary>
        public RhtData RhtTimeLimit {
            get { return new RhtData(GetCurrentOrDefaultPropertyValue(MetcalIniKey.RhtTimeLimit)); }
            set { SetPropertyValue(MetcalIniKey.RhtTimeLimit, value.ToString()); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtTraceableStandard setting.</para>
        /// <para>Specifies whether the current Relative Humidity and Temperature meter used for measurement of ambient laboratory
        /// conditions for testing processes is traceable.</para>
        /// </summary>
        public bool RhtTraceableStandard {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.RhtTraceableStandard); }
            set { SetPropertyValueBoolean(MetcalIniKey.RhtTraceableStandard, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the RhtTraceCheck setting.</para>
        /// <para>Specifies whether data of the current Relative Humidity and Temperature meter will be recorded and applied to testrun results.</para>
        /// </summary>
        public bool RhtTraceCheck {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.RhtTraceCheck); }
            set { SetPropertyValueBoolean(MetcalIniKey.RhtTraceCheck, value); }
        }

        /// <summary>
        /// <para>Gets the value of the MobileBatchSize setting.</para>
        /// <para>Batch size for maximum number of mobile work orders performed at one time.</para>
        /// </summary>
        public int MobileBatchSize {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.MobileBatchSize)); }
        }

        /// <summary>
        /// <para>Gets the value of the MobileIncludeDirectories setting.</para>
        /// </summary>
        public string MobileIncludeDirectories {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.MobileIncludeDirectories); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the MobileLocalServiceUri setting.</para>
        /// <para>Uri used to validate that operator is at correct workstation.</para>
        /// </summary>
        public string MobileLocalServiceUri {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.MobileLocalServiceUri); }
            set { SetPropertyValue(MetcalIniKey.MobileLocalServiceUri, value); }
        }

        /// <summary>
        /// <para>Gets the value of the MobileMaxTimeDifferenceSeconds setting.</para>
        /// <para>Maximum allowed difference between computer and server time.</para>
        /// </summary>
        public int MobileMaxTimeDifferenceSeconds {
            get { return Convert.ToInt32(GetCurrentOrDefaultPropertyValue(MetcalIniKey.MobileMaxTimeDifferenceSeconds)); }
        }

        /// <summary>
        /// <para>Warns the user if the database is larger than the specified size.</para>
        /// </summary>
        public double MobileMaxWarningDatabaseSizeGB {
            get { return Convert.ToDouble(LocalizationHelper.ReplaceDotWithDecimalSeparator(GetCurrentOrDefaultPropertyValue(MetcalIniKey.MobileMaxWarningDatabaseSizeGB))); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the PackReadDirectory setting.</para>
        /// <para>Work order intermediate read folder.</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string PackReadDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.PackReadDirectory); }
            set { SetPropertyValue(MetcalIniKey.PackReadDirectory, value); }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether [enables IEEE-488 tracing].</para>
        /// </summary>
        public bool TraceIeee {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.TraceIeee); }
            set { SetPropertyValueBoolean(MetcalIniKey.TraceIeee, value); }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether [enables serial tracing].</para>
        /// <para>Enables serial tracing.</para>
        /// </summary>
        public bool TraceSerial {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.TraceSerial); }
            set { SetPropertyValueBoolean(MetcalIniKey.TraceSerial, value); }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether [enables accuracy or AccuracyTestInterface tracing].</para>
        /// <para>Toggles AccuracyTestInterface trace logging. Use of this parameter creates large files.</para>
        /// </summary>
        public bool TraceAccuracy {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.TraceAccuracy); }
            set { SetPropertyValueBoolean(MetcalIniKey.TraceAccuracy, value); }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether [enables VISA tracing].</para>
        /// </summary>
        public bool TraceVisa {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.TraceVisa); }
            set { SetPropertyValueBoolean(MetcalIniKey.TraceVisa, value); }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether trace files are cleared on start.</para>
        /// </summary>
        public bool TraceClearOnStart {
            get { return GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey.TraceClearOnStart); }
            set { SetPropertyValueBoolean(MetcalIniKey.TraceClearOnStart, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value of the UnpackWriteDirectory setting.</para>
        /// <para>Work order intermediate write folder.</para>
        /// <para>Typically specified using the form //server/shared/directory/.  If this is a simple network path (mydirectory, or c:/mydirectory), a colon is inserted and presented to the user with a warning.  Slashes are then replaced by double backslashes.  If this path points to a server location, then the // is replaced by CONTROLLER_BLACK_FLAG.</para>
        /// </summary>
        public string UnpackWriteDirectory {
            get { return GetCurrentOrDefaultPropertyValue(MetcalIniKey.UnpackWriteDirectory); }
            set { SetPropertyValue(MetcalIniKey.UnpackWriteDirectory, value); }
        }

        #endregion Properties

        public override bool AddOrUpdateSetting(string section, string key, string value) {
            MCLogger.Log("AddOrUpdateSetting - section: " + section + " key: " + key + " value: " + MaskSecretValue(key, value), LogVerbosity.Trace);
            // A blank section or key is rejected without touching the settings or the dirty flag.
            if (string.IsNullOrWhiteSpace(section) || string.IsNullOrWhiteSpace(key)) {
                return false;
            }

            var result = base.AddOrUpdateSetting(section, key, value);

            // The flag is recomputed rather than set to true, so writing back an original value
            // clears it.
            SetOrClearIsUiDirty();

            return result;
        }

        /// <summary>
        /// Retrieves the configuration changes made and check to see if someone
        /// other then <c>thisAppName</c> changed it.
        /// </summary>
        /// <param name="thisAppName">Name of this app.</param>
        /// <returns></returns>
        public bool ConfigurationFileChanged(string thisAppName) {
            var sbConfigChange = new StringBuilder(100);
            // This reads the file on disk rather than the in-memory Settings, so it sees a value
            // written by another process. The buffer holds 100 characters including the
            // terminator, so at most 99 are returned. A missing key yields the empty default.
            GetPrivateProfileString(EnumerationHelper.GetSection(MetcalIniKey.ConfigurationChangesMade),
                                    EnumerationHelper.GetKey(MetcalIniKey.ConfigurationChangesMade), string.Empty,
                                    sbConfigChange, 100, ConfigurationFile);

            var configurationChanges = sbConfigChange.ToString();

            // No recorded writer counts as unchanged. The name match ignores case.
            return (!string.IsNullOrWhiteSpace(configurationChanges) &&
                    !configurationChanges.Equals(thisAppName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Identifies if the setting identified by the <paramref name="key"/> argument has been modified from the backup setting.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>System.Boolean.</returns>
        public bool IsSettingDirty(Selmetra.Calibration.Metcal.Configuration.Enums.MetcalIniKey key) {
            var mergedKey = GetDictionaryKey(key);

            bool bSetting1 = Settings.ContainsKey(mergedKey);
            bool bSetting2 = OriginalSettings.ContainsKey(mergedKey);

            if (bSetting1 && bSetting2) {
                // The comparison ignores case, so a change in case alone is not dirty.
                return !Settings[mergedKey].Equals(OriginalSettings[mergedKey], StringComparison.CurrentCultureIgnoreCase);
            }

            // A key present on only one side is dirty. A key absent from both sides is not.
            return bSetting1 != bSetting2;
        }

        public bool SetConfigurationFileChanged(string appName) {
            // The following "set" automatically raises a change event.
            ConfigurationChangesMade = appName;
            // Only this one key is written to the file. Other pending changes stay unsaved.
            return SaveSetting(Configuration.Enums.MetcalIniKey.ConfigurationChangesMade);
        }

        public bool IsDevSupportEnabledForKey(string key) {
            // if the key does not exist we are going to presume that the user is
            // not using DevSupport becasue the key is probably missing because of
            // an error.
            string value;
            // A missing key counts as disabled.
            if (TryGetValue(Enums.MetcalIniSection.Dev.GetEnumDescription(), key, out value)) {
                // The constraint list maps YES, ON and TRUE to 1 and NO, OFF and FALSE to 0. Only
                // a result of exactly "0" disables the key.
                value = SettingValidators.ValidateConstraints(value, "1, YES:1, ON:1, TRUE:1, 0, NO:0, OFF:0, FALSE:0");
                return value != "0";
            } else {
                return false;
            }
        }

        public bool IsSettingDirectoryOrFile(string key) {

            List<Enums.MetcalIniKey> metcalIniKeys;
            // When the name maps to several keys, only the first key's validator decides.
            if (key.TryGetMetcalIniKey(out metcalIniKeys)) {
                if (!metcalIniKeys.Any()) {
                    return false;
                }

                var validatorFunction = metcalIniKeys.FirstOrDefault().GetValidationFunction();
                // The validator name is what marks a setting as a path. The strings must match the
                // validator method names exactly.
                return validatorFunction == "ValidateDirectory" || validatorFunction == "ValidateFile";
            }
            return false;
        }

        public override void Reset() {
            // The base reset comes first, so the dirty flag is cleared after the settings are
            // gone. This raises IsUiDirtyChanged only if the flag was set.
            base.Reset();

            IsUiDirty = false;
        }

        /// <summary>
        /// Loads the specified INI file.
        /// </summary>
        /// <param name="fileSpec">The INI file filespec.</param>
        /// <param name="createIni">if set to <c>true</c> create a new INI file with default settings if the
        /// file does not exist.</param>
        public override bool LoadSettings(string fileSpec, bool createIni = false) {
            if (!base.LoadSettings(fileSpec, createIni)) {
                return false;
            }

            // Deprecated settings are migrated before validation, so a value they produce is
            // validated in the same pass as every other setting. The migration may already have
            // saved the file.
            ProcessDeprecatedSettings();

            MCLogger.Log("Performing validation on settings...", LogVerbosity.Trace);
            var resultFlag = true;
            var section = string.Empty;
            var key = string.Empty;
            var value = string.Empty;
            var isKeyFound = false;
            var isSaveRequired = false;

            // With no current locale, the built-in English message texts are used instead of
            // localized resource keys.
            var isLangInvariant = LabelLocalizationService.Instance.CurrentLocale == null;

            try {
                // iterate over the settings looking for keys that are registered in the application
                for (var i = 0; i < Settings.Count; i++) {
                    var settingItem = Settings.ElementAt(i);
                    value = settingItem.Value;
                    if (ExtractSectionAndKey(settingItem.Key, out section, out key)) {
                        MCLogger.Log("Validating setting from section [" + section + "] key '" + key + "' with value '" + MaskSecretValue(key, value) + "'", LogVerbosity.Trace);

                        // does this particular key having validation handling specified
                        MetcalIniKey iniKey;
                        if (section.TryGetMetcalIniKey(key, out iniKey)) {
                            string originalValue;

                            // On failure, originalValue is overwritten with the key's default. A
                            // blank default is an error only when the key forbids blank, or when
                            // the file or folder must exist and the current value is not blank.
                            var generalResult = DoValidation(iniKey, value, out originalValue);
                            if (!generalResult) {
                                originalValue = iniKey.GetDefaultValue();
                                if (string.IsNullOrWhiteSpace(originalValue)) {
                                    if (!iniKey.GetAllowBlankOrNone() ||
                                        (iniKey.GetFileOrFolderMustExist() && !string.IsNullOrWhiteSpace(value))) {
                                        var notFoundMessage = isLangInvariant ? "Validation failed for the {0} setting in the [{1}] section and no default value is defined for this setting." : LabelLocalizationService.Instance.__("VALIDATION_FAILED_FOR_KEY");
                                        AppendMessageToQueue(string.Format(notFoundMessage, key, section));
                                        resultFlag = false;

                                    }
                                }
                            }

                            // The stored value is replaced only when validation normalized it or a
                            // non-blank default exists. For example, an invalid "abc" with default
                            // "5" is stored as "5" and the file is saved. An invalid value with no
                            // default is left as it is.
                            if (!value.Equals(originalValue)) {
                                if (generalResult || !string.IsNullOrWhiteSpace(originalValue)) {
                                    Settings[settingItem.Key] = originalValue;
                                    isSaveRequired = true;
                                }
                            }
                        }
                    }
                }

                // go through all the required settings and verify they exist.
                MCLogger.Log("Checking for missing required settings...", LogVerbosity.Trace);
                // Missing required keys are reported but not added. The method still finishes and
                // returns false.
                foreach (var mik in EnumerationHelper.GetAllRequiredKeys()) {
                    if (!Settings.ContainsKey(GetDictionaryKey(mik))) {
                        isKeyFound = true;
                        var notFoundMessage = isLangInvariant ? "A required setting was not found in the configuration file. This setting must be added. (Section: {0} Key: {1})" : LabelLocalizationService.Instance.__("VALIDATION_MISSING_REQD_SETTING");
                        AppendMessageToQueue(string.Format(notFoundMessage, EnumerationHelper.GetSection(mik), EnumerationHelper.GetKey(mik)));
                    }
                }
            } catch (Exception ex) {
                resultFlag = false;
                var exceptionMessage = isLangInvariant ? "Exception: {0} (Section: [{1}] Key: {2} Value: {3})" : LabelLocalizationService.Instance.__("VALIDATION_EXCEPTION");
                AppendMessageToQueue(string.Format(exceptionMessage, ex.Message, section, key, value));
            } finally {
                // log some basic metrics about the ini load
                MCLogger.Log(string.Format("Number of settings: {0}", Settings.Count), LogVerbosity.Trace);

                // The save runs in finally, so corrected values are written even when validation
                // stopped on an exception.
                if (isSaveRequired) {
                    // SaveSettings starts a new message queue; the validation messages are kept.
                    var validationMessages = MessageQueue;
                    SaveSettings();
                    AppendMessageToQueue(validationMessages.TrimEnd());
                }

                // to avoid saving INI file each time the settings are reloaded,
                // we need to use a second backup of original settings instead.
                BackupSettings();

                // The backup has just been taken, so the screen starts clean whatever was
                // corrected.
                IsUiDirty = false;

                if (MessageQueue.Length > 0) {
                    MCLogger.Log(MessageQueue, LogVerbosity.Trace);
                }
            }

            // Both a validation failure and a missing required key make the load report false,
            // although the settings stay loaded.
            return resultFlag && !isKeyFound;
        }

        /// <summary>
        /// Tries the get value.
        /// </summary>
        /// <param name="section">INI section (Case is ignored.)</param>
        /// <param name="key">Setting INI key (Case is ignored.)</param>
        /// <param name="value">INI value (matched case of this parameter is returned.)</param>
        /// <returns>True if key found in section, false otherwise. On a false
        /// return, the value of value is  unchanged.</returns>
        public bool TryGetStringValue(string section, string key, out string value) {
            if (!TryGetValue(section, key, out value)) {
                return false;
            }

            MetcalIniKey metcalKey;
            if (section.TryGetMetcalIniKey(key, out metcalKey)) {
                // Constraints are comma-separated "number:alias" pairs. A stored alias is returned
                // as its number, so "0:ALL" with a stored "all" yields "0". Entries without a
                // colon are skipped.
                var constraints = metcalKey.GetValidationConstraints() ?? string.Empty;

                // do additional processing for settings like ResultSaveMode which
                // can receive string values (but internally uses integer values).
                foreach (var targetEnum in constraints.Trim().Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim()).ToArray()) {
                    if (targetEnum.Contains(":")) {
                        var parse = targetEnum.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray();
                        // A "*" entry is a default marker and never matches a stored value.
                        if (parse[0].Equals("*")) {
                            // always default value - useful in .INI file vs condition
                        } else if (value.Equals(parse[1], StringComparison.CurrentCultureIgnoreCase)) {
                            value = parse[0] ?? "";
                            return true;
                        }
                    }
                }
            }

            // A value with no matching alias is returned exactly as stored.
            return true;
        }

        public override bool TryGetValue(string section, string key, out string value) {
            return base.TryGetValue(section, key, out value);
        }

        /// <summary>
        /// Reverts settings back to the last saved state of the INI file.
        /// </summary>
        public override void RevertChanges() {
            MCLogger.Log("RevertChanges");
            base.RevertChanges();

            // Handlers run before IsUiDirty is recomputed, so they still see the old flag.
            RaiseChangesReverted();

            // Important!! recompute because some settings may not be dirty if they have not changed
            // from the original setting.
            IsUiDirty = IsDirty;
        }

        /// <summary>
        /// Saves the settings back to the INI file.
        /// </summary>
        public override bool SaveSettings() {
            MCLogger.Log("SaveSettings");
            var result = base.SaveSettings();
            // After a save, the flag follows the base IsDirty rather than being forced to false.
            IsUiDirty = IsDirty;

            return result;
        }

        /// <summary>
        /// Saves the setting.
        /// </summary>
        /// <param name="key">The key.</param>
        public bool SaveSetting(Selmetra.Calibration.Metcal.Configuration.Enums.MetcalIniKey key) {
            MCLogger.Log("SaveSetting");
            MCLogger.Log(string.Format("  key: {0}", key), LogVerbosity.Trace);

            var result = base.SaveSetting(key.GetSection(), key.GetKey());
            // Saving one key can leave other UI keys dirty, so the flag is recomputed rather than
            // cleared.
            SetOrClearIsUiDirty();

            return result;
        }

        /// <summary>
        /// Saves the setting.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        public override bool SaveSetting(string section, string key) {
            MCLogger.Log("SaveSetting");
            MCLogger.Log("  section: " + section, LogVerbosity.Trace);
            MCLogger.Log("  key: " + key, LogVerbosity.Trace);

            bool result = base.SaveSetting(section, key);
            SetOrClearIsUiDirty();

            return result;
        }

        /// <summary>
        /// deletes a setting from the current INI-file loaded.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>System.Boolean.</returns>
        public bool DeleteSetting(MetcalIniKey key) {
            // The queue is cleared first, so after a failed delete it holds only the refusal
            // message.
            ClearMessageQueue();
            // Only optional keys may be deleted. Required ones are refused with a queued message.
            if (key.GetOptional()) {
                return DeleteSetting(key.GetSection(), key.GetKey());
            } else {
                AppendMessageToQueue("The setting '" + key.GetKey() + "' cannot be deleted from section '" + key.GetSection() + "' because it is required.");
                MCLogger.Log(MessageQueue, LogVerbosity.Trace);
                return false;
            }
        }

        private void ProcessDeprecatedSettings() {
            // The file is saved right away when a migration happened, so the old key does not come
            // back on the next load.
            if (ProcessBeepSettings()) {
                SaveSettings();
            }
        }

        private bool ProcessBeepSettings() {
            var key = MetcalIniKey.RuntimePromptBeepSettings;
            string value;
            if (!TryGetValue(key.GetSection(), key.GetKey(), out value)) {
                return false;
            }

            // The old key is removed even when the new key already exists. In that case the
            // existing new value is kept, and true is still returned so the removal gets saved.
            DeleteSetting(key);

            key = MetcalIniKey.RuntimePromptBeepGroups;
            string newKeyValue = null;
            if (TryGetValue(key.GetSection(), key.GetKey(), out newKeyValue)) {
                return true;
            }


            var beepSettings = new BeepSettings(value);
            // Enabled, Count, Delay and AllowUserToAbort carry over from the old setting. The
            // other two arguments are fixed values.
            var newValue = new BeepGroupSettings(beepSettings.Enabled, 1, 0.1, beepSettings.Count, beepSettings.Delay, beepSettings.AllowUserToAbort);

            // The private overload writes without validation and recomputes the dirty flag.
            AddOrUpdateSetting(MetcalIniKey.RuntimePromptBeepGroups, newValue.ToString());
            return true;
        }

        /// <summary>
        /// Performs the validation of a setting value.
        /// </summary>
        /// <param name="key">INI key in <see cref="MetcalIniSection"/></param>
        /// <param name="value">INI value</param>
        /// <param name="result">Result of validation</param>
        private bool DoValidation(MetcalIniKey key, string value, out string result) {
            MCLogger.Log("DoValidation");
            MCLogger.Log(string.Format("  key: {0}", key), LogVerbosity.Trace);
            MCLogger.Log("  value: " + MaskSecretValue(key.GetKey(), value), LogVerbosity.Trace);

            result = string.Empty;

            var isLangInvariant = LabelLocalizationService.Instance.CurrentLocale == null;

            var dataType = key.GetValueDataType();
            MCLogger.Log(string.Format("dataType: {0}", dataType), LogVerbosity.Trace);

            var fileOrFolderMustExist = key.GetFileOrFolderMustExist();
            MCLogger.Log(string.Format("fileOrFolderMustExist: {0}", fileOrFolderMustExist), LogVerbosity.Trace);

            var allowIndirectDirReference = key.GetAllowIndirectDirReference();
            MCLogger.Log(string.Format("allowIndirectDirReference: {0}", allowIndirectDirReference), LogVerbosity.Trace);

            var allowBlankOrNone = key.GetAllowBlankOrNone();
            MCLogger.Log(string.Format("allowBlankOrNone: {0}", allowBlankOrNone), LogVerbosity.Trace);

            var optional = key.GetOptional();
            MCLogger.Log(string.Format("optional: {0}", optional), LogVerbosity.Trace);

            var functionName = key.GetValidationFunction() ?? string.Empty;
            MCLogger.Log("functionName: " + functionName, LogVerbosity.Trace);

            var constraints = key.GetValidationConstraints() ?? string.Empty;
            MCLogger.Log("constraints: " + constraints, LogVerbosity.Trace);

            // before any validation, check for DBL_MAX special token conversion
            if (dataType == typeof(double)) {
                double valueAsDouble;

                // INI text uses a dot. It is converted to the current culture's separator before
                // parsing, so "1.5" parses under a comma culture.
                if (!double.TryParse(LocalizationHelper.ReplaceDotWithDecimalSeparator(value), out valueAsDouble)) {
                    if (value.Equals(@"DBL_MAX") || value == string.Format("{0:r}", Double.MaxValue)) {
                        result = LocalizationHelper.ReplaceDecimalSeparatorWithDot(string.Format("{0:r}", Double.MaxValue));
                        return true;
                    } else {


                        var invalidDoubleMessage = isLangInvariant ? "The value {0} for {1} cannot be interpreted as a floating point value." : LabelLocalizationService.Instance.__("VALIDATION_INVALID_DOUBLE");
                        AppendMessageToQueue(string.Format(invalidDoubleMessage, value, key));
                        return false;
                    }
                }
            }

            // if the target is string and the setting is allowed to be blank or none - always return true
            if (dataType == typeof(string)) {
                // A blank value and "none" in any case both count as no value.
                bool noneIsOk = string.IsNullOrWhiteSpace(value) ||
                                value.Equals("none",
                                             StringComparison.CurrentCultureIgnoreCase);
                if ((optional || allowBlankOrNone) && noneIsOk) {
                    // Path and prompt keys store an empty string for no value. Other keys keep the
                    // text as written, for example "none".
                    result = functionName.Equals("ValidateDirectory") || functionName.Equals("ValidateFile") || key == MetcalIniKey.FailPrompt || key == MetcalIniKey.PassPrompt || key == MetcalIniKey.PreTestPrompt ? string.Empty : value;
                    return true;
                } else if (!allowBlankOrNone && noneIsOk) {
                    var invalidValueMessage = isLangInvariant ? "The value {0} for {1} is not allowed. (AllowBlankOrNone: {2})" : LabelLocalizationService.Instance.__("VALIDATION_INVALID_VALUE");
                    // if the they are not supposed to be blank - although we return false, the error message makes it clear
                    // that this is not ok.
                    AppendMessageToQueue(string.Format(invalidValueMessage, value, key, allowBlankOrNone));
                    return false;
                }
            }

            // truncate a maximum string length if this is a string type and if it exceeds the maximum string length
            if (dataType == typeof(string)) {

                var maxStringLength = key.GetMaxStringLength();
                MCLogger.Log(string.Format("maxStringLength: {0}", maxStringLength), LogVerbosity.Trace);
                // An over-long string is truncated and reported, but it is not a failure. The
                // truncated text goes on to the validator.
                if (maxStringLength > 0 && value.Length > maxStringLength) {
                    var invalidValueMessage = isLangInvariant ? "The value {0} for {1} exceeds the maximum length of {2}. Value has been truncated." : LabelLocalizationService.Instance.__("VALIDATION_STRING_TOO_LONG");
                    AppendMessageToQueue(string.Format(invalidValueMessage, value, key, maxStringLength));
                    value = value.Substring(0, maxStringLength);
                }
            }
            // if there is not validation function specified, consider this successful, and the input just what it was used.
            if (string.IsNullOrWhiteSpace(functionName)) {
                result = value;
            } else {
                // Validators are looked up by name through reflection. A new validator needs a
                // case in the switch below whose argument list matches its signature, or
                // validation fails.
                var type = Type.GetType("Selmetra.Calibration.Metcal.Configuration.Validators.SettingValidators");
                var mi = type?.GetMethod(functionName);
                if (mi == null) {
                    var validationFunctionNotFoundMessage = isLangInvariant ? "Validation function {0} was not found." : LabelLocalizationService.Instance.__("VALIDATION_FUNCTION_NOT_FOUND");
                    AppendMessageToQueue(string.Format(validationFunctionNotFoundMessage, functionName));
                    return false;
                }

                object[] parameters;
                switch (functionName) {
                    case "ValidateCOMPort":
                    case "ValidateDecimalSymbol":
                    case "ValidateBeepGroupSettings":
                    case "ValidateIEEEDmaChannelSetting":
                    case "ValidateIEEEIoAddressSetting":
                    case "ValidateProcedureSelectionMode":
                        parameters = new object[] { value };
                        break;
                    case "ValidateRhtData":
                        parameters = new object[] { value, constraints };
                        break;
                    case "ValidateConstraints":
                        parameters = new object[] { value, constraints };
                        break;
                    case "ValidateDirectory":
                        parameters = new object[] { value, fileOrFolderMustExist, allowIndirectDirReference };
                        break;
                    case "ValidateFile":
                    case "ValidateRhtFile":
                        parameters = new object[] { value, fileOrFolderMustExist };
                        break;
                    case "ValidatePowerSensorSettings":
                        // A blank power-sensor value is accepted with an empty result and never
                        // reaches the validator.
                        if (string.IsNullOrWhiteSpace(value)) {
                            // if the power sensors are blank we will simply ignore since this could be a new
                            // installation.
                            return true;
                        }

                        parameters = new object[] { value, key.GetKey() };
                        break;
                    default:
                        var validationParametersNotConfiguredMessage = isLangInvariant ? "Parameters for validation function {0} have not been configured." : LabelLocalizationService.Instance.__("VALIDATION_FUNCTION_PARAMS_NOT_DEFINED");
                        AppendMessageToQueue(string.Format(validationParametersNotConfiguredMessage, functionName));
                        return false;
                }

                try {
                    MCLogger.Log("Invoking validation function...", LogVerbosity.Trace);
                    result = (string)mi.Invoke(null, parameters);
                    // A validator reports failure by returning a blank string.
                    if (string.IsNullOrWhiteSpace(result)) {
                        return false;
                    }
                } catch (Exception e) {
                    var validationFunctionExceptionMessage = isLangInvariant ? "Exception occurred invoking validation function {0} for value {1} using constraints {2}: {3}" : LabelLocalizationService.Instance.__("VALIDATION_FUNCTION_EXCEPTION");
                    AppendMessageToQueue(string.Format(validationFunctionExceptionMessage, functionName, value, constraints, e.Message));
                    return false;
                }
            }

            // For int keys, the validator's output must still parse as an integer.
            if (dataType == typeof(int)) {
                // confirm that the result value is still an integer
                int output;
                if (!int.TryParse(result, out output)) {
                    var invalidIntegerMessage = isLangInvariant ? "The value {0} for {1} cannot be interpreted as an integer value. (Original value {2})" : LabelLocalizationService.Instance.__("VALIDATION_INVALID_INTEGER");
                    AppendMessageToQueue(string.Format(invalidIntegerMessage, result, key, value));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The merged dictionary key comes from the key's section and name, matching the keys in
        /// Settings and OriginalSettings.
        /// </summary>
        private string GetDictionaryKey(MetcalIniKey key) {
            return GetDictionaryKey(key.GetSection(), key.GetKey());
        }

        private string GetCurrentOrDefaultPropertyValue(MetcalIniKey key) {
            string value;
            // An absent key falls back to its default without validation.
            if (TryGetValue(key.GetSection(), key.GetKey(), out value)) {
                return value;
            } else {
                return key.GetDefaultValue();
            }
        }

        private bool GetCurrentOrDefaultPropertyValueBoolean(MetcalIniKey key) {
            var curValue = GetCurrentOrDefaultPropertyValue(key);

            // Is this perhaps an (old-style) number 0 or 1?
            {
                int intValue;
                // Any integer counts, and every non-zero number is true, so "2" and "-1" read as
                // true.
                if (int.TryParse(curValue, out intValue)) {
                    return intValue != 0;
                }
            }

            // Is it a word? (yes, no, on, off, true, false)
            if (curValue.Equals("yes", StringComparison.CurrentCultureIgnoreCase) ||
                curValue.Equals("on", StringComparison.CurrentCultureIgnoreCase)) {
                curValue = "true";
            }

            if (curValue.Equals("no", StringComparison.CurrentCultureIgnoreCase) ||
                curValue.Equals("off", StringComparison.CurrentCultureIgnoreCase)) {
                curValue = "false";
            }

            // Otherwise, it should be a true/false value.
            bool boolResult;
            if (bool.TryParse(curValue, out boolResult)) {
                return boolResult;
            }

            // If all else fails, fall back to the default (converted) value)
            return Convert.ToBoolean(key.GetDefaultValue());
        }

        private void SetPropertyValue(MetcalIniKey key, string value) {
            string result;
            if (!DoValidation(key, value, out result)) {
                // On a failed validation the setting is left unchanged.
                throw new ArgumentException(string.Format("Invalid value for property {0}: {1}", key, value));
            }

            AddOrUpdateSetting(key, result);
        }

        private void SetPropertyValueBoolean(MetcalIniKey key, bool value) {
            // Booleans are always written as 1 or 0 and bypass validation.
            AddOrUpdateSetting(key, value ? "1" : "0");
        }

        /// <summary>
        /// All typed setters end here, so every property change refreshes IsUiDirty.
        /// </summary>
        private void AddOrUpdateSetting(MetcalIniKey key, string value) {
            MCLogger.Log("AddOrUpdateSetting - key: " + key.GetKey() + " value: " + MaskSecretValue(key.GetKey(), value), LogVerbosity.Trace);
            base.AddOrUpdateSetting(key.GetSection(), key.GetKey(), value);

            SetOrClearIsUiDirty();
        }

        /// <summary>
        /// Hides the value of the auto login password so that it is not written to the log.
        /// </summary>
        private static string MaskSecretValue(string key, string value) {
            // The key name is matched ignoring case. Only the auto-login password is masked.
            return string.Equals(key, MetcalIniKey.AutoLoginPassword.GetKey(), StringComparison.CurrentCultureIgnoreCase) ? "********" : value;
        }

        private void SetOrClearIsUiDirty() {
            bool foundDirty = false;

            string section = null;
            string key = null;

            // Only keys that map to a known key shown on the UI take part. A key that exists only
            // in OriginalSettings, such as a deleted one, does not make the screen dirty.
            foreach (string settingKey in Settings.Keys) {
                MetcalIniKey metcalIniKey;

                if (!ExtractSectionAndKey(settingKey, out section, out key)) {
                    continue;
                }

                if (!section.TryGetMetcalIniKey(key, out metcalIniKey)) {
                    continue;
                }

                if (!metcalIniKey.GetShownOnUi()) {
                    continue;
                }

                if (!OriginalSettings.ContainsKey(settingKey)) {
                    foundDirty = true;
                    break;
                }

                // Values that differ only in case do not count as a change.
                if (!OriginalSettings[settingKey].Equals(Settings[settingKey], StringComparison.CurrentCultureIgnoreCase)) {
                    foundDirty = true;
                    break;
                }
            }

            IsUiDirty = foundDirty;
        }
    }
}
