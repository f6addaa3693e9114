/*
 * Data rows for importing PXE packages: ImportPXEMapping holds one instrument line with its file
 * paths and version, plus a selection flag that raises PropertyChanged. InstrumentDetails holds
 * one instrument string with its type, position and dependent primary.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Selmetra.Metcal.Editor.Project
{
    
    public class ImportPXEMapping
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private Boolean isSelected;
        public ImportPXEMapping() { }
        public String InstrumentLine { get; set; }
        public String PublishFileName { get; set; }
        public String ProcDirPath { get; set; }
        public String PXEPath { get; set; }
        public String PXEVersion { get; set; }
        public Boolean IsSelected
        {
            get
            {
                return this.isSelected;
            }

            // Raises PropertyChanged with the name IsSelected on every set, even when the value
            // does not change.
            set
            {
                isSelected = value;
                this.NotifyPropertyChanged(nameof(this.IsSelected));
            }
        }

        private void NotifyPropertyChanged([CallerMemberName] String propertyName = nameof(isSelected))
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Plain data holder; nothing here checks or links its values.
    /// </summary>
    public class InstrumentDetails
    {
        public String InstrumentString { get; set; }
        public InstrumentType InstrumentType { get; set; }
        public Int32 Position { get; set; }
        public String DependentPrimary { get; set; }        
    }
}
