/*
 * Event data holding one settable flag, CancelDefault, which the constructor starts at false.
 */
using System;

namespace Selmetra.Metcal.Editor.Project
{
    public class VSCommandEventArgs : EventArgs
    {
        public bool CancelDefault
        {
            get;
            set;
        }
        public VSCommandEventArgs()
        {
            CancelDefault = false;
        }
    }
}
