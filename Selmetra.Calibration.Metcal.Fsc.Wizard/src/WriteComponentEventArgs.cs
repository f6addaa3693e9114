/*
 * Event data holding a parent name and an arbitrary object instance, both set by the constructor
 * and changeable afterwards.
 */
using System;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public class WriteComponentEventArgs : EventArgs
    {
        public string ParentName { get; set; }
        public object Instance { get; set; }

        public WriteComponentEventArgs(string parentName, object instance)
        {
            ParentName = parentName;
            Instance = instance;
        }
    }
}
