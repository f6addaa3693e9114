/*
 * Declares project-wide types that hold no logic: enums for publish mode, instrument role, file
 * node kind and token type, a one-member IFileComparator interface, string constants for project
 * file metadata, and delegate signatures for purge, breakpoint and test-run notifications. No enum
 * here assigns explicit values, so each member's integer is its zero-based position in the
 * declaration. Inserting or reordering a member shifts the value of every member after it, which
 * changes the result of any code that casts, stores or compares these values as numbers.
 */
using System;

namespace Selmetra.Metcal.Editor.Project
{

    /// <summary>
    /// Enum type for publishing the project
    /// it's set from the config file.
    /// </summary>
    public enum PublishType { pxe, multi };
    
    /// <summary>
    /// Enum type for defining the instrument type 
    /// used for emulation and testrun
    /// </summary>
    public enum InstrumentType { Primary, Auxiliary };

    /// <summary>
    /// Enum for defining node types
    /// </summary>
    enum FileNodeType
    {
        /// <summary>
        /// Procedure is 0 and Misc is 1, so default(FileNodeType), for example an unset field,
        /// reads as Procedure.
        /// </summary>
        Procedure,
        Misc
    };

    #region IFileComparator Interface
    /// <summary>
    /// Callers that hold only this interface can read Name but cannot set it, even if the
    /// implementing class adds a setter.
    /// </summary>
    interface IFileComparator
    {
        string Name { get; }
    }

    #endregion
    #region METCALTokenType enum

    /// <summary>
    /// Definition of identifiers for tokens and token descriptions.
    /// </summary>
    enum METCALTokenType
    {
        /// <summary>
        /// Values follow declaration order, not numeric or alphabetical order: fsc39A is 0, and
        /// fsc8588A, declared before fsc8560, gets the smaller value. Each member here sits on its
        /// own line, so a member's value is its offset from this first one.
        /// </summary>
        fsc39A ,
        fsc45 ,
        fsc195 ,
        fsc395 ,
        fsc437 ,
        fsc525 ,
        fsc525B ,
        fsc1271 ,
        fsc1281 ,
        fsc2000 ,
        fsc2001 ,
        fsc2002 ,
        fsc2024 ,
        fsc2620T ,
        fsc2635T ,
        fsc3325 ,
        fsc3458 ,
        fsc4000 ,
        fsc4000A ,
        fsc4020 ,
        fsc4040 ,
        fsc4050 ,
        fsc4180 ,
        fsc4181 ,
        fsc4200 ,
        fsc4200A ,
        fsc4418 ,
        fsc4419 ,
        fsc4700 ,
        fsc4705 ,
        fsc4707 ,
        fsc4708 ,
        fsc4800 ,
        fsc4800A ,
        fsc4805 ,
        fsc4808 ,
        fsc4950 ,
        fsc5001 ,
        fsc5011 ,
        fsc5030 ,
        fsc5050 ,
        fsc5080A ,
        fsc5100 ,
        fsc5128A ,
        fsc5130 ,
        fsc5191 ,
        fsc5192 ,
        fsc5193 ,
        fsc5200 ,
        fsc5205 ,
        fsc5220 ,
        fsc5320 ,
        fsc5322A ,
        fsc5335 ,
        fsc5350 ,
        fsc5351 ,
        fsc5352 ,
        fsc5440 ,
        fsc5450 ,
        fsc5500 ,
        fsc5502A ,
        fsc5502E ,
        fsc5520 ,
        fsc5522A ,
        fsc5530A ,
        fsc5540A ,
        fsc5550A ,
        fsc5560A ,
        fsc5700 ,
        fsc5720 ,
        fsc5730A ,
        fsc5790 ,
        fsc5790B ,
        fsc5800 ,
        fsc5820 ,
        fsc6000 ,
        fsc6000A ,
        fsc6060 ,
        fsc6100 ,
        fsc6100B ,
        fsc6105A ,
        fsc6304 ,
        fsc6304C ,
        fsc6306 ,
        fsc6520 ,
        fsc6666 ,
        fsc6680 ,
        fsc6681 ,
        fsc6685 ,
        fsc6690 ,
        fsc7510 ,
        fsc7526A ,
        fsc8100 ,
        fsc8505 ,
        fsc8506 ,
        fsc8508 ,
        fsc8558A ,
        fsc8588A ,
        fsc8560 ,
        fsc8566 ,
        fsc8568 ,
        fsc8590 ,
        fsc8648 ,
        fsc8842 ,
        fsc8845 ,
        fsc8846 ,
        fsc8901 ,
        fsc8902 ,
        fsc8903 ,
        fsc8920 ,
        fsc9000 ,
        fsc9100 ,
        fsc9500 ,
        fsc9500B ,
        fsc9500C ,
        fsc9640 ,
        fsc33120 ,
        fsc33220 ,
        fsc33250 ,
        fsc34401 ,
        fsc34420 ,
        fsc52120A ,
        fsc53131 ,
        fsc53132 ,
        fsc53181 ,
        fsc96040A ,
        fsc96270A ,
        fscACC ,
        fscACCF ,
        fscACMS ,
        fscASKMinus ,
        fscASKPlus ,
        fscCALL ,
        fscCH5500 ,
        fscCLEAR ,
        fscCMP ,
        fscDCPWR ,
        fscDISP ,
        fscDMM ,
        fscDOS ,
        fscDOSE ,
        fscEPM ,
        fscESA ,
        fscEVAL ,
        fscFGEN ,
        fscFMT ,
        fscFSMR ,
        fscFSU,
        fscHFCTR ,
        fscHFSG ,
        fscHP60 ,
        fscHP63 ,
        fscLFCTR ,
        fscLFSG ,
        fscLIB ,
        fscLO ,
        fscLPN ,
        fscLPNX ,
        fscLVLG ,
        /// <summary>
        /// The fscM members repeat many of the plain model identifiers above as a separate block,
        /// so each pair, such as fsc4000 and fscM4000, has two distinct values.
        /// </summary>
        fscM39A ,
        fscM45 ,
        fscM195 ,
        fscM395 ,
        fscM437 ,
        fscM511 ,
        fscM525 ,
        fscM525B ,
        fscM550 ,
        fscM606 ,
        fscM666 ,
        fscM680 ,
        fscM681 ,
        fscM685 ,
        fscM1271 ,
        fscM1281 ,
        fscM2024 ,
        fscM3325 ,
        fscM3458 ,
        fscM4000 ,
        fscM4000A ,
        fscM4020 ,
        fscM4040,
        fscM4050 ,
        fscM4200 ,
        fscM4200A ,
        fscM4418 ,
        fscM4419 ,
        fscM4700 ,
        fscM4705 ,
        fscM4707 ,
        fscM4708 ,
        fscM4800 ,
        fscM4800A ,
        fscM4805 ,
        fscM4808 ,
        fscM4950 ,
        fscM5335 ,
        fscM5350 ,
        fscM5351 ,
        fscM5352 ,
        fscM5520 ,
        fscM5720 ,
        fscM5800 ,
        fscM5820 ,
        fscM6304 ,
        fscM6304C ,
        fscM6306 ,
        fscM6520 ,
        fscM6690 ,
        fscM8508 ,
        fscM8560 ,
        fscM8566 ,
        fscM8568 ,
        fscM8590 ,
        fscM8648 ,
        fscM8845 ,
        fscM8846 ,
        fscM8901 ,
        fscM8902 ,
        fscM8903 ,
        fscM9000 ,
        fscM9100 ,
        fscM9500 ,
        fscM33120 ,
        fscM33220 ,
        fscM33250 ,
        fscM53131 ,
        fscM53132 ,
        fscM53181 ,
        fscMATH ,
        fscMCAL ,
        fscMEM2 ,
        fscMEMC ,
        fscMEMCX ,
        fscMEMI ,
        fscMESS ,
        fscML2437 ,
        fscML2438 ,
        fscML2530 ,
        fscMMFC ,
        fscMSMY02 ,
        fscN5531 ,
        fscO_CAL ,
        fscOPBR ,
        fscP525 ,
        fscP700 ,
        fscPGEN ,
        fscPIC ,
        fscPICE ,
        fscPSA ,
        fscRESET ,
        fscRESF ,
        fscRNG ,
        fscRPT ,
        fscRSLT ,
        fscSET ,
        fscSMY02 ,
        fscSTD ,
        fscSWPG ,
        fscTOL ,
        fscTSET ,
        /// <summary>
        /// Both members that use an underscore after the prefix are spelled this way, so any
        /// text-to-enum mapping must use these exact names.
        /// </summary>
        fsc_uWCTR ,
        fsc_uWSG ,
        fscVISA ,
        fscVSET ,
        fscWAIT ,
        fscWIDE ,
        /// <summary>
        /// The members from comment to separator carry no fsc prefix, and most match the Name
        /// strings exported in OrdinaryClassificationDefinition. The exception is comment, whose
        /// exported name is "metcalComment". Counting 267 fsc members before it gives comment the
        /// value 267.
        /// </summary>
        comment ,
        configuration ,
        deprecated ,
        dowhile ,
        header ,
        headerBlue ,
        ifelse ,
        /// <summary>
        /// This member has no space before its comma, which does not affect its value: jump is 274,
        /// right after ifelse at 273.
        /// </summary>
        jump,
        label ,
        port ,
        separator ,
        target ,
        /// <summary>
        /// The ten tag members run from tagDescription at 279 to tagStart at 288. Appending a new
        /// member after tagStart gives it 289 and leaves every existing value unchanged.
        /// </summary>
        tagDescription ,
        tagEnd ,
        tagExecutionTimeInMinutes ,
        tagHasOperatorPrompts ,
        tagIsRequired ,
        tagName ,
        tagNotes ,
        tagParent ,
        tagPrerequisites ,
        tagStart
    };

    #endregion

    /// <summary>
    /// Because these are public const strings, compilers copy their values into any assembly that
    /// references them. A changed value only takes effect in those assemblies after they are
    /// rebuilt.
    /// </summary>
    public static class MetcalProjectFileConstants
    {
        /// <summary>
        /// Each value spells its own identifier exactly, so changing a value also changes every
        /// string comparison or lookup that uses it.
        /// </summary>
        public const string ExcludeFromPackage = "ExcludeFromPackage";
        public const string MainProcedure = "MainProcedure";
        /// <summary>
        /// Comparisons against these values are only case-insensitive where the calling code asks
        /// for it, so "SectionedProcedure" and "sectionedprocedure" are different strings by
        /// default.
        /// </summary>
        public const string SectionedProcedure = "SectionedProcedure";
    }

    #region Event Handler Types

    /// <summary>
    /// Event handler for when a project purge has completed.
    /// </summary>
    public delegate void ProjectPurgeEventHandler();

    /// <summary>
    /// Event handler for when the breakpoints have changed.
    /// </summary>
    /// <param name="sender">Project that fired the event.</param>
    /// <param name="e">Event arguments (<c>null</c>).</param>
    public delegate void BreakpointsChangedEvent(object sender, EventArgs e);

    /// <summary>
    /// Event handler for when a "run break" has been received from C# Emulation.
    /// </summary>
    /// <param name="sender">Project that fired the event.</param>
    /// <param name="e">Event arguments (<c>null</c>).</param>
    public delegate void TestRunBreakEvent(object sender, EventArgs e);

    /// <summary>
    /// Event handler for when a "run stopped" has been received from C# Emulation.
    /// </summary>
    /// <param name="sender">Project that fired the event.</param>
    /// <param name="e">Event arguments (<c>null</c>).</param>
    public delegate void TestRunStoppedEvent(object sender, EventArgs e);

    #endregion
}
