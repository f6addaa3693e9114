using System;

namespace MetCalOptions
{
    /// <summary>
    /// Event for when changes have been made to the options so that the app can take the appropriate action.
    /// </summary>
    public class OptionsReload : EventArgs
    {
    }
}
