/*
 * A modal WPF window that shows instruction text and exposes a Value property that raises change
 * notification. OK sets DialogResult to true and Cancel sets it to false, and both then close the
 * window, so a caller reads Value after ShowDialog returns true.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Prompts the user for a value.
    /// </summary>
    public partial class Prompt : Window, INotifyPropertyChanged
    {
        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name when no argument is given, though
        /// Value passes "Value" explicitly.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Fields
        private string _value;

        #endregion Fields

        #region Constructors
        public Prompt(string instructions)
        {
            InitializeComponent();
            // Makes the window its own binding source, so bindings without an explicit source
            // resolve against Instructions and Value.
            this.DataContext = this;
            Instructions = instructions;
        }

        #endregion Constructors

        #region Properties
        public string Instructions
        {
            get;
        }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                NotifyPropertyChanged("Value");
            }
        }
        #endregion Properties

        #region Methods

        private void OK_Click (object sender, RoutedEventArgs e)
        {
            // On a window opened with ShowDialog, the value set here becomes that call's return
            // value.
            this.DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        #endregion Methdos
    }
}
