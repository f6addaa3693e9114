using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

/// <summary>
/// This class wraps HtmlHelp32 so monitors only need to
/// give it the file name and topic number of interest rather
/// than do all the grunt work needed to export C++ routines from
/// the DLL file in C# and deal with Unicode strings.
/// </summary>
public class HHInterop
{
    /// <summary>
    /// Starts empty, so the overloads without a file argument pass an empty path to HtmlHelp until
    /// HtmlHelp_SetHelpFilePath has been called.
    /// </summary>
    private static string helpFile = string.Empty;
    private const string defaultHelpFile = "METCAL_User_Guide.chm";

    /// <summary>
    /// https://learn.microsoft.com/en-us/previous-versions/windows/desktop/bb165340(v=vs.85)
    /// </summary>
    protected const int HH_DISPLAY_TOC = 0x0001;
    /// <summary>
    /// https://learn.microsoft.com/en-us/previous-versions/windows/desktop/bb165301(v=vs.85)
    /// </summary>
    protected const int HH_HELP_CONTEXT = 0x000F;

    /// <summary>
    /// https://learn.microsoft.com/en-us/previous-versions/windows/desktop/ms644560(v=vs.85)
    /// </summary>
    [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpW", CharSet = CharSet.Unicode)]
    protected static extern int HtmlHelp(int caller, string file, uint command, uint data);

    /// <summary>
    /// The return value is passed straight back from HtmlHelpW.
    /// </summary>
    public static int HtmlHelp_DisplayTOC(string file)
    {
        // Caller 0 means no owner window, and data 0 is passed because the contents command takes
        // no topic.
        return HtmlHelp(0, file, HH_DISPLAY_TOC, 0);
    }
    /// <summary>
    /// Use the helpFile set by HtmlHelp_SetHelpFilePath.
    /// </summary>
    public static int HtmlHelp_DisplayTOC()
    {
        return HtmlHelp_DisplayTOC(helpFile);
    }

    /// <summary>
    /// https://learn.microsoft.com/en-us/previous-versions/windows/desktop/bb165340(v=vs.85)
    /// </summary>
    public static int HtmlHelp_HelpContext(string file, uint topicID)
    {
        // topicID is passed through unchanged as the context number to open in the help file.
        return HtmlHelp(0, file, HH_HELP_CONTEXT, topicID);
    }
    /// <summary>
    /// Use the helpFile set by HtmlHelp_SetHelpFilePath.
    /// </summary>
    public static int HtmlHelp_HelpContext(uint topicID)
    {
        return HtmlHelp_HelpContext(helpFile, topicID);
    }

    /// <summary>
    /// Sets the directory to use as the base of the path to the help file.
    /// </summary>
    /// <param name="path">The path to use as the base</param>
    /// <param name="fileName">
    /// Optional: The name of the file to use.
    /// If not specified, defaultHelpFile is used.
    /// </param>
    public static void HtmlHelp_SetHelpFilePath(string path, string fileName = null)
    {
        // A null or empty fileName falls back to defaultHelpFile, e.g. path "C:\Docs" gives
        // "C:\Docs\METCAL_User_Guide.chm".
        if (string.IsNullOrEmpty(fileName))
            helpFile = Path.Combine(path, defaultHelpFile);
        else
            helpFile = Path.Combine(path, fileName);
    }
}
