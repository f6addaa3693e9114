using System;

namespace MetCalOptions
{
    /// <summary>
    /// Event used when options have changed on the screen that need to be saved throughout the app
    /// </summary>
    public class OptionsChangesMade : EventArgs
    {
    }
}
