/*
 * Builds the view model behind a dialog where the user picks tagged sections of a procedure and,
 * optionally, one main, and exposes labels, PXE properties and an estimated run time for binding.
 * The constructor wraps each parentless tag in a TagViewModel, which builds its own nested
 * wrappers, then flattens every wrapper into a name-keyed dictionary. Prerequisite links are wired
 * in two passes: forward links first, then reverse links, which read the forward lists. Selection
 * changes go through TagViewModel.SetIsSelected, which calls back into SumExecutionTime and
 * SetOkButtonEnabled so the run-time label and OK button stay current through PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace Zaltevik.ProcedureSplitter
{
    public class TagSelectorViewModel : INotifyPropertyChanged
    {
        private readonly List<TagViewModel> _tags = new List<TagViewModel>();
        private TagPropertiesViewModel _properties;
        private readonly Dictionary<string, TagViewModel> _tagDictionary = new Dictionary<string, TagViewModel>();
        private readonly IEnumerable<string> _mains;
        private readonly PxePropertiesViewModel _pxeProperties;
        private readonly Visibility _splitterUIVisibility;
        private string _selectedMain = "";
        private readonly bool _enableSplitterUI = true;
        /// <summary>
        /// After a sum this holds the total of the selected leaf times, and EstimatedRunTimeLabel
        /// shows a placeholder instead of the number when it is 0.
        /// </summary>
        private int _PxeExecutionTime = -1; // value of -1 triggers initial calculation of sum


        /// <param name="showSplitterControls">Whether the controls that display the segmentation/splitting UI are shown</param>
        public TagSelectorViewModel(TagMap tagMap, Stream mcproj, IEnumerable<string> mains, bool showSplitterControls)
        {
            _splitterUIVisibility = showSplitterControls ? Visibility.Visible : Visibility.Hidden;
            _enableSplitterUI = showSplitterControls;
            if (tagMap != null)
            {
                // Only parentless tags become roots here; their descendants reach the dictionary
                // through AddTags following each wrapper's NestedTags.
                foreach (KeyValuePair<string, Tag> tag in tagMap)
                {
                    //There could be non-heirarch tags, so we need to check for them.
                    if (!tag.Value.HasParent)
                    {
                        TagViewModel tvm = new TagViewModel(tag.Value, tagMap, null, this);
                        _tags.Add(tvm);
                        AddTags(tag.Value, tvm);
                    }
                }

                // Runs for each root wrapper, and must finish before the next loop, because
                // SetupPrerequisitesOf reads the forward lists that this pass fills.
                foreach (TagViewModel tag in _tags)
                {
                    tag.SetupPrerequisites(_tagDictionary);
                }

                foreach (TagViewModel tag in _tags)
                {
                    tag.SetupPrerequisitesOf(_tagDictionary);
                }

                if (_tags.Count > 0)
                {
                    // Only the first root is flagged; an empty map leaves no tag flagged.
                    _tags[0].IsInitiallySelected = true;
                }
            }

            if (mains != null)
            {
                _mains = mains;
                // The first main is the default choice; a non-null but empty sequence makes First
                // throw InvalidOperationException.
                _selectedMain = _mains.First();
            }

            // Built even when mcproj is null, which TagSelector passes when it has no pxe.
            _pxeProperties = new PxePropertiesViewModel(mcproj);

            // Starts enabled and is set without notification; SetOkButtonEnabled recomputes it on
            // each selection change.
            EnableOkButton = true;
        }
        
        public string WindowTitle
        {
            get {return "MET/CAL " + TagSelectorStrings.KEY_UI_PROCEDURE_VALUE + " - " 
                               + PxeProperties.Properties[TagSelectorStrings.KEY_NAME_PROPERTY]; 
            }
        }

        public string SelectInstrumentLineLabel
        {
            get { return TagSelectorStrings.KEY_UI_SELECT_INSTRUMENT_LINE_LABEL; }
        }

        public string PxePropertiesLabel
        {
            get { return TagSelectorStrings.KEY_UI_PXE_PROPERTIES_LABEL; }
        }

        public string SelectTaggedSectionsLabel
        {
            get { return TagSelectorStrings.KEY_UI_SELECT_TAGGED_SECTIONS_LABEL; }
        }

        public string SelectedTagPropertiesLabel
        {
            get { return TagSelectorStrings.KEY_UI_SELECTED_TAG_PROPERTIES_LABEL; }
        }

        public string EstimatedRunTimeLabel
        {
            get
            {
                // The first read sums lazily; SumExecutionTime raises PropertyChanged for this
                // same property while the getter is running.
                if (_PxeExecutionTime == -1)
                {
                    SumExecutionTime();
                }
                if (_PxeExecutionTime == 0)
                {
                    return TagSelectorStrings.KEY_UI_ESTIMATED_RUN_TIME_TEXT + "<"
                           + TagSelectorStrings.KEY_TAG_EXECUTION_TIME_MINUTES_DEFAULT_VALUE + ">";
                }
                // For example, a total of 45 yields the run-time text immediately followed by 45.
                return string.Format("{0}{1}", TagSelectorStrings.KEY_UI_ESTIMATED_RUN_TIME_TEXT, _PxeExecutionTime);
            }
        }

        public string SelectAllButtonText
        {
            get { return TagSelectorStrings.KEY_UI_SELECT_ALL_BUTTON_TEXT; }
        }

        public string ClearAllButtonText
        {
            get { return TagSelectorStrings.KEY_UI_CLEAR_ALL_BUTTON_TEXT; }
        }

        public string OkButtonText
        {
            get { return TagSelectorStrings.KEY_UI_OK_BUTTON_TEXT; }
        }

        public string CancelButtonText
        {
            get { return TagSelectorStrings.KEY_UI_CANCEL_BUTTON_TEXT; }
        }
        public string PxePropertyDescription
        {
            get { return "<" + TagSelectorStrings.KEY_UI_PXE_PROPERTY_DESCRIPTION + ">"; }
        }

        public string PropertyDescription
        {
            get { return "<" + TagSelectorStrings.KEY_UI_PROPERTY_DESCRIPTION + ">"; }
        }

        public string HeaderNameLabel
        {
            get { return TagSelectorStrings.KEY_UI_NAME_COLUMN_LABEL; }
        }

        public string HeaderValueLabel
        {
            get { return TagSelectorStrings.KEY_UI_VALUE_COLUMN_LABEL; }
        }

        public TagPropertiesViewModel Properties
        {
            get { return _properties; }
        }

        public PxePropertiesViewModel PxeProperties
        {
            get { return _pxeProperties; }
        }

        public IEnumerable<string> Mains
        {
            get { return _mains; }
        }

        public string SelectedMain
        {
            get { return _selectedMain; }
            set { _selectedMain = value; }
        }

        public List<TagViewModel> Tags
        {
            get { return _tags; }
        }

        public bool HasTagMap
        {
            get { return _tags.Count > 0; }
        }

        public bool EnableSplitterUI
        {
            get { return _enableSplitterUI; }
        }

        public Visibility SplitterUIVisibility
        {
            get { return _splitterUIVisibility; }
        }

        public int PxeControlsColumnSpan
        {
            // Hidden is the only non-visible value the constructor assigns, and it gives a span of
            // 2.
            get { return _splitterUIVisibility != Visibility.Visible ? 2 : 1; }
        }

        public bool HasMains
        {
            // True for any non-null mains; an empty sequence would already have thrown in the
            // constructor.
            get { return _mains != null; }
        }

        public void GetSelectedTagProperties(TagViewModel tagVM)
        {
            // tagVM must be non-null because its Tag is read directly; the tree handler passes
            // e.NewValue cast with as, which is null for non-TagViewModel items.
            _properties = new TagPropertiesViewModel(tagVM.Tag);
            OnPropertyChanged("Properties");
        }

        public void SelectAllTags()
        {
            // Walks the dictionary, so nested tags are covered too; already-selected tags return
            // early inside SetIsSelected, and each real change resums the time and rechecks the OK
            // button.
            foreach (KeyValuePair<string, TagViewModel> tag in _tagDictionary)
            {
                tag.Value.SetIsSelected(true, true, true);
            }
        }

        /// <summary>
        /// Calling this function clears all the tags.
        /// </summary>
        public void ClearAllTags()
        {
            bool allCleared = false;
            //Clear only the tags that are not a prereqOf.
            foreach (KeyValuePair<string, TagViewModel> tag in _tagDictionary)
            {
                // A tag that no other tag lists as a prerequisite can be cleared without
                // SetIsSelected refusing and showing its warning.
                if (tag.Value.IsPrerequisiteOf.Count == 0)
                {
                    // Despite its name, this only records that at least one such tag exists.
                    allCleared = true;
                    tag.Value.SetIsSelected(false, true, true);
                }
            }

            //Now clear up everything else if the tagDictionary was not empty.
            if (allCleared)
            {
                // Means that the last sweep saw a selected tag; the loop stops after a sweep that
                // finds none, or after 10 sweeps.
                bool allClear = true;
                int failsafeCounter = 0;

                while (allClear && failsafeCounter < 10)
                {
                    allClear = false;
                    failsafeCounter++;
                    // Each sweep clears the selected tags whose dependents are all unselected.
                    // With A a prerequisite of B, B of C, and all selected, the first pass clears
                    // C; a sweep then clears B and, if A comes after B in the dictionary, also A;
                    // the next sweep finds nothing and ends. Longer chains met in an unlucky order
                    // can outlast the cap and stay selected.
                    foreach (KeyValuePair<string, TagViewModel> tag in _tagDictionary)
                    {
                        if (tag.Value.IsSelected)
                        {
                            allClear = true;
                            // Checking dependents here avoids calling SetIsSelected when it would
                            // refuse and pop up its warning.
                            bool canDeselect = true;
                            foreach (var item in tag.Value.IsPrerequisiteOf)
                            {
                                if (item.IsSelected)
                                {
                                    canDeselect = false;
                                }
                            }
                            if (canDeselect)
                            {
                                tag.Value.SetIsSelected(false, true, true);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Calling this function updates whether the "OK" button is enabled.
        /// </summary>
        public void SetOkButtonEnabled()
        {
            if (!HasTagMap)
            {
                // With no tags there is nothing to select, so OK stays enabled, and no
                // notification is raised.
                EnableOkButton = true;
                return;
            }
            bool selected = false;
            foreach (KeyValuePair<string, TagViewModel> tag in _tagDictionary)
            {
                if (tag.Value.IsSelected)
                {
                    selected = true;
                    break;
                }
            }
            // Enabled only when at least one tag anywhere in the dictionary is selected.
            EnableOkButton = selected;
            OnPropertyChanged("EnableOkButton");
        }

        public bool EnableOkButton { get; private set; }

        private void AddTags(Tag tag, TagViewModel tvm)
        {
            // Keys are tag names across all nesting levels, so a repeated name makes Add throw
            // ArgumentException. Recursion is depth-first.
            _tagDictionary.Add(tag.Name, tvm);
            foreach (TagViewModel child in tvm.NestedTags)
            {
                AddTags(child.Tag, child);
            }
        }

        /// <summary>
        /// Sum the execution time of the selected non-parent tags and set to _PxeExecutionTime.
        /// </summary>
        /// <returns>The new execution time</returns>
        public int SumExecutionTime()
        {
            _PxeExecutionTime = 0;

            foreach (KeyValuePair<string, TagViewModel> tag in _tagDictionary)
            {
                // Only wrappers with no nested wrappers count; a tag whose nested tags were all
                // invalid counts as a leaf. A null time adds 0, so selected leaves of 10, null and
                // 5 give 15.
                if (tag.Value.IsSelected && tag.Value.NestedTags.Count == 0)
                {
                    _PxeExecutionTime += tag.Value.Tag.ExecutionTimeInMinutes.GetValueOrDefault();
                }
            }
            OnPropertyChanged("EstimatedRunTimeLabel");
            return _PxeExecutionTime;
        }

        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }  // end class TagSelectorViewModel
}  // end namespace Metcal.ProcedureSplitter
