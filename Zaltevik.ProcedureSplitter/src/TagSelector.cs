using System.Collections.Generic;
using System.IO;
using Selmetra.Calibration.Metcal;

namespace Zaltevik.ProcedureSplitter
{
    /// <summary>
    /// Entry point that builds the section selector view model and shows it as a modal dialog.
    /// </summary>
    public class TagSelector
    {
        private readonly TagSelectorViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of a TagSelector object.
        /// </summary>
        /// <param name="tagMap">The TagMap object corresponding to the Pxe of interest.</param>
        /// <param name="pxe">The pxe of interest.</param>
        /// <param name="mains">The mains for the selected pxe</param>
        /// <param name="showSplitterControls">Whether the UI controls indicating segmentation, splitting, etc will be visible</param>
        public TagSelector(TagMap tagMap, Pxe pxe, IEnumerable<string> mains, bool showSplitterControls)
        {
            Stream stream = null;
            // With no pxe, a null stream goes to the properties view model.
            if (pxe != null)
            {
                stream = pxe.OpenMcProj();
            }
            _viewModel = new TagSelectorViewModel(tagMap, stream, mains, showSplitterControls);
        }

        /// <summary>
        /// Display the view.
        /// </summary>
        /// <returns>Whether the dialog was accepted</returns>
        public bool ShowDialog()
        {
            var splitter = new SelectorControl(_viewModel);
            // ShowDialog returns bool?, so null (closed without a result) counts as not accepted.
            return splitter.ShowDialog() == true;
        }

        /// <summary>
        /// The selected main
        /// </summary>
        public string SelectedProcedure
        {
            // This is an empty string when no mains were supplied.
            get { return _viewModel.SelectedMain; }
        }
    }
}
