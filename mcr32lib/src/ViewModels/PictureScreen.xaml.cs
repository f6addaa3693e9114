/*
 * Keeps a collection that holds either nothing or one high-voltage warning picture, which is shown
 * or hidden in response to EventLoadImage messages. The constructor builds the picture once from
 * an embedded pack URI with a localized tooltip, and Handle adds or removes that same instance.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Interfaces;
using System;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.ViewModels;
using Selmetra.Calibration.Metcal.ScreenLayouts;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    public class PictureViewModel : PropertyChangedBase, IHandle<EventLoadImage>
    {
        private IRunTimeEngine _runTimeEngine;
        private PictureCollection _lstItems = new PictureCollection();

        private PictureObj safetyWarningPic = new PictureObj();
        private const string SafetyWarningPicPath = "pack://application:,,,/mcr32lib;component/img/safety3.png";



        #region Constructor
        public PictureViewModel(IRunTimeEngine runTimeEngine)
        {
            _runTimeEngine = runTimeEngine;
            // A load failure is reported in an error dialog instead of being thrown, so the view
            // model is still constructed.
            try
            {
                safetyWarningPic.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(SafetyWarningPicPath, UriKind.Absolute));
                safetyWarningPic.Stretch = System.Windows.Media.Stretch.Uniform;
                safetyWarningPic.ToolTip = L.Instance.__("HIGH_VOLTAGE");
            }
            catch (Exception ex)
            {
                MCMessageBox.ShowErrorDialog(L.Instance.__("WARN_IMAGE_LOAD_FAIL") + ": " + ex.Message, null);
            }
        }
        #endregion

        #region Properties

        public PictureCollection PictureItemsCollection
        {
            get
            {
                return _lstItems;
            }
        }
        #endregion

        #region Methods
        public void Handle(EventLoadImage message)
        {
            if (message != null)
            {
                if (message.ItemStatus == (int)LoadImageEnum.Show)
                {
                    // Adding only when the collection is empty keeps repeated Show messages from
                    // stacking duplicate pictures.
                    if (_lstItems.Count == 0)
                    {
                        _lstItems.Add(safetyWarningPic);
                    }
                    return;
                }

                // Any status other than Show hides the picture, and on an empty collection this
                // does nothing.
                if (_lstItems.Count > 0)
                {
                    _lstItems.RemoveAt(0);
                }
            }
        }
        #endregion
    }
}
