using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Selmetra.Calibration.Communications;

namespace MetCalInstrumentLibrary.GeneralControls
{
    /// <summary>
    /// Shows the FSCs that work with the instrument over the selected remote interface (from
    /// Zaltevik.FscInfo, filled by InstrumentBase.SetUpCommonLists), plus the FSCs a page adds for
    /// the options chosen on it.
    /// </summary>
    public partial class FscInfoControl : UserControl
    {
        private readonly List<string> _extraItems = new List<string>();
        private RemoteInterface _currentInterface = RemoteInterface.None;

        public FscInfoControl()
        {
            InitializeComponent();
        }

        public string FscText => fscText.Text;

        public void UpdateFscInfo(RemoteInterface remoteInterface)
        {
            _currentInterface = remoteInterface;
            List<string> items = (Zaltevik.FscInfo.GetFscInfo(remoteInterface) ?? string.Empty)
                .Split(new[] { ", " }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            items.AddRange(_extraItems.Where(x => !items.Contains(x)));
            fscText.Text = string.Join(", ", items);
        }

        public void AddFscItem(string fsc)
        {
            if (!_extraItems.Contains(fsc))
            {
                _extraItems.Add(fsc);
            }
            UpdateFscInfo(_currentInterface);
        }

        public void RemoveFscItem(string fsc)
        {
            _extraItems.Remove(fsc);
            UpdateFscInfo(_currentInterface);
        }
    }
}
