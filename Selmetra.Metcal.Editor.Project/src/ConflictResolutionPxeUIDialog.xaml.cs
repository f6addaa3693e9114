using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Interaction logic for ConflictResolutionPxeUIDialog.xaml
    /// </summary>
    public partial class ConflictResolutionPxeUIDialog : Window
    {
        #region Fields

        /// <summary>
        /// Observable Mapping Details
        /// </summary>
        private ObservableCollection<ImportPXEMapping> ObservableMappingDetailsCollection;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ConflictResolutionPxeUIDialog" /> class.
        /// </summary>
        /// <param name="ambiguousMappings">Ambiguous Mapping</param>
        public ConflictResolutionPxeUIDialog(List<ImportPXEMapping> ambiguousMappings)
        {
            // Example: lines A, A, B, all unselected. After sorting, the first A and the first B
            // become selected. IsSelected is only ever set to true here, so a mapping that was
            // already selected stays selected.
            this.InitializeComponent();
            var filteredMappings = ambiguousMappings.OrderBy(x => x.InstrumentLine).ToList();
            // doing it purely based on instrument line i.e. keep adding filteredMappings until instrument line changes
            var preInstrumentLine = string.Empty;
            for (var i = 0; i < filteredMappings.Count; ++i)
            {
                // preInstrumentLine starts as an empty string. A mapping whose InstrumentLine is
                // empty therefore does not count as a change and is not preselected.
                if (filteredMappings[i].InstrumentLine != preInstrumentLine)
                {
                    filteredMappings[i].IsSelected = true;
                    preInstrumentLine = filteredMappings[i].InstrumentLine;
                }
            }

            loadValues(filteredMappings);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the resolved mappings.
        /// </summary>
        /// <value>The resolved mappings.</value>
        public List<ImportPXEMapping> ResolvedMappings
        {
            get
            {
                // This returns every mapping, selected or not. Callers must filter on IsSelected
                // themselves.
                return new List<ImportPXEMapping>(ObservableMappingDetailsCollection);
            }
        }

        #endregion Properties

        #region Load message

        /// <summary>
        /// This Method loads the values to the data list
        /// </summary>
        /// <param name="ambiguousMappings">List<ImportPXEMapping> ambiguousMappings</param>
        private void loadValues(List<ImportPXEMapping> ambiguousMappings)
        {
            try
            {
                // The grid groups rows by InstrumentLine. Its header binds to the group Name, so
                // the property name string must match the property exactly.
                this.ObservableMappingDetailsCollection = new ObservableCollection<ImportPXEMapping>(ambiguousMappings);
                ListCollectionView collectionview = new ListCollectionView(this.ObservableMappingDetailsCollection);
                collectionview.GroupDescriptions.Add(new PropertyGroupDescription("InstrumentLine"));
                ConflictresolutionDataGrid.ItemsSource = collectionview;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion Load message

        #region OnClick Button Events

        /// <summary>
        /// Proceed sets DialogResult to true. Cancel, or closing the window, leaves it false.
        /// </summary>
        private void btnproceed_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        #endregion OnClick Button Events
    }
}
