/*
 * Provides the options dialog window. It removes the close, minimize and maximize buttons, so
 * closing is left to code. It restores its saved position from the registry under
 * MetApp.EditorOptions when initialized, and saves the position again when closing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Metcal.Editor.Project;

namespace Selmetra.Metcal.Editor.METCALOptions.Views
{    
    public partial class METCALEditorOptionsView : Window
    {
        public METCALEditorOptionsView()
        {
            this.InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // Done in OnSourceInitialized because the native window handle exists only from this
            // point.
            WindowHelper.DisableCloseButton(this);
            WindowHelper.HideMinimizeAndMaximizeButtons(this);
        }       

        protected override void OnClosing(CancelEventArgs e)
        {
            //Save window position to registry
            try
            {
                RegistryHelper.SaveToRegistry(this, MetApp.EditorOptions);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so a registry failure does not stop the
                // window from closing.
                EditorLogger.Log(ex, true);
            }

            base.OnClosing(e);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            //Read previous window position from registry
            try
            {
                RegistryHelper.ReadFromRegistry(this, MetApp.EditorOptions);
            }
            catch (Exception ex)
            {
                // The error is logged and initialization carries on.
                EditorLogger.Log(ex, true);
            }
        }        
    }
}
