/*
 * Holds the identifiers the package uses to talk to the shell: GUID strings for the package,
 * project factory, tool windows and command sets, numeric command and menu ids, and Guid values
 * parsed once from some of those strings. The strings are const so they can appear in attributes,
 * as McProjectFactory does with guidMETCALProjectFactory. The Guid fields give code ready-made
 * values to compare against. A command is identified by its command-set GUID together with its id,
 * so the same number can occur in more than one group below.
 */
using System;

namespace Selmetra.Metcal.Editor.Project
{
    // ReSharper disable InconsistentNaming
    static class McCommands
    {
        public const string guidMETCALProjectPkg = "d223bb4c-90a7-498a-ad92-00104e857a5f";
        public const string guidMETCALProjectFactory = "0A95F279-908B-4153-BB12-D9936C7938D9";
        public const string guidMETCALOutputWindow = "CB208FA8-F2B9-49EF-BAF3-29B1BFEBF3C5";
        public const string guidMETCALTraceWindow = "818D2DB0-6D60-46F3-9997-A6B1C1735C21";
        public const string guidMETCALNRegWatchWindow = "8E305FAA-0ABF-4BB5-81A9-2173B17A93CF";
        public const string guidMETCALSRegWatchWindow = "F642B7F7-CBCA-4F2F-8B2A-8D6A46BA51DE";
        public const string guidMETCALORegWatchWindow = "86F7B444-9499-46E3-868E-A52E512ABBF3";
        public const string guidMETCALAskFlagWatchWindow = "25E69260-82A7-4BD4-A580-8E2FCE2B9D56";
        public const string guidMETCALTestRunStatusWatchWindow = "8644D7EE-9383-46F9-9185-CF7CB0516ED3";
        public const string guidMETCALCmdSet = "16568d73-a1b8-4920-85fa-99980f1eb41d";
        public const string guidMETCALTestRunCmdSet = "90045376-102A-4F6A-B9A4-54D6CE67CC7B";

        /// <summary>
        /// Ids here are not in numeric order: 0x126 comes before 0x124 and 0x125. Check the whole
        /// class for an existing value before adding a new one.
        /// </summary>
        public const uint cmdidSingleLineCompile                    = 0x100;
        public const uint cmdidFullCompile                          = 0x101;

        public const uint cmdidConfigEditor                         = 0x104;
        public const uint cmdidShowLibFscWizard                     = 0x106;
        public const uint cmdidInsertStructCode                     = 0x107;
        public const uint cmdidNewProjFromProc                      = 0x108;
        public const uint cmdidPublishPackage                       = 0x109;
        public const uint cmdidLaunchRuntime                        = 0x110;
        public const uint cmdidExtractProjectsFromPxes              = 0x126;
        public const uint cmdidRunConsolidator                      = 0x124;
        public const uint cmdidConvertProcPXE                       = 0x125;
        public const uint cmdidUploadPXE                            = 0x127;
        public const uint cmdidFromFolder                           = 0x128;
        public const uint cmdidFromSolution                         = 0x129;

        public const uint cmdidFscHelp                             = 0x112;
        
        public const uint cmdidRectifyLibFscFiles                   = 0x113;
        public const uint cmdidMergeLibFscFiles                     = 0x114;
        public const uint cmdidAddLibFscFilesToSolution             = 0x115;
        public const uint cmdidNewProjFromPkm                       = 0x116;
        public const uint cmdidAddItemFromProcedure                 = 0x118;
        public const uint cmdidContinueLine                         = 0x119;

        public const uint cmdidTurReport                            = 0x120;
        public const uint cmdidEditorHelp                           = 0x121;
        public const uint cmdidInsertTag                            = 0x122;
        public const uint cmdidCopyCurrentProj                      = 0x123;
        public const uint cmdidHelpCreateLogFilesArchive            = 0x130;

        #region Trace related commands
        // Trace
        public const uint cmdidTraceIeee = 0x102;
        public const uint cmdidTraceSerial = 0x103;
        /// <summary>
        /// 0x104 here equals cmdidConfigEditor, so code handling these must check the command-set
        /// GUID as well as the id to tell them apart.
        /// </summary>
        public const uint cmdidTraceVisa = 0x104;
        public const uint cmdidTraceAcc = 0x105;
        #endregion

        #region TestRun related commands

        #region Menus and menu groups
        /// <summary>
        /// This is a menu id rather than a command id, and it is kept apart from the TestRun
        /// command ids, which run from 0x100 to 0x118.
        /// </summary>
        public const uint menuTestRunMenu   = 0x0200;
        #endregion

        #region Menu commands
        /// <summary>
        /// TestRun ids skip 0x108 and 0x112, and a new id must avoid every value already used in
        /// this group.
        /// </summary>
        public const uint cmdidTestRunRestart = 0x100;
        public const uint cmdidTestRunQuit = 0x101;
        public const uint cmdidShowNRegWindow = 0x102;
        public const uint cmdidShowSRegWindow = 0x103;
        public const uint cmdidShowORegWindow = 0x104;
        public const uint cmdidShowAskFlagWindow = 0x105;
        public const uint cmdidTestRunRun = 0x106;
        public const uint cmdidTestRunStep = 0x107;
        public const uint cmdidShowBreakpoints = 0x109;
        public const uint cmdidTestRunStepOver = 0x110;
        public const uint cmdidBreakpointToggle = 0x111;
        public const uint cmdidBreakpointDelete = 0x113;
        public const uint cmdidShowStatusWindow = 0x114;
        public const uint cmdidDemoMode = 0x115;
        public const uint cmdidTestRunGo = 0x116;
        public const uint cmdidActivateWindow = 0x117;
        public const uint cmdidTestResultsWindow = 0x118;
        #endregion

        #endregion

        #region File new commands
        /// <summary>
        /// File-new ids sit at 0x231 to 0x233, clear of the other ranges in this class.
        /// </summary>
        public const uint cmdidNewProcedureFile = 0x231;
        public const uint cmdidNewBitmapFile = 0x232;
        public const uint cmdidNewTextFile = 0x233;
        #endregion

        //// Static constructor
        static McCommands()
        {
            // Static field initializers run before this body, so guidMETCALTraceCmdSet already
            // holds its string here even though it is declared further down.
            METCALTraceCmdSet = new Guid(guidMETCALTraceCmdSet);
        }
        #region Guids
        /// <summary>
        /// These are parsed once, when the class is first used. A string the Guid constructor
        /// cannot read would make the type initializer fail, so every GUID string parsed here must
        /// stay in a valid form.
        /// </summary>
        public static readonly Guid ProjectFactory = new Guid(guidMETCALProjectFactory);
        public static readonly Guid OutputWindow = new Guid(guidMETCALOutputWindow);
        public static readonly Guid TraceWindow = new Guid(guidMETCALTraceWindow);
        public static readonly Guid METCALCmdSet = new Guid(guidMETCALCmdSet);
        public static readonly Guid METCALTestRunCmdSet = new Guid(guidMETCALTestRunCmdSet);
        /// <summary>
        /// Unlike the const strings above, these are mutable static fields. METCALTraceCmdSet is
        /// parsed once in the static constructor, so assigning guidMETCALTraceCmdSet later does not
        /// change it.
        /// </summary>
        public static string guidFileNewFileGroup = "F4FE95C6-BFA2-46FB-9EAC-B11998AB996E";
        public static string guidToolsConfigGroup = "11EFC135-C761-4B6E-9E2A-2FF210A1B5A4";
        public static string guidMETCALTraceCmdSet = "8B0FEC77-0C77-4B86-8C1E-413E1B32DDF5";
        public static readonly Guid METCALTraceCmdSet;
        #endregion
    }
    // ReSharper restore InconsistentNaming
}
