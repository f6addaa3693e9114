/*
 * Wraps one Tag as a tree node, recursively building wrappers for its valid nested tags and
 * keeping links to its parent, its prerequisites and the tags that list it as a prerequisite.
 * Selection lives on the Tag itself: IsSelected reads _tag.IsSelected, and SetIsSelected writes it
 * and propagates the change down to children and, when selecting, to prerequisites and up to the
 * parent. After each change it asks the owning TagSelectorViewModel to resum the run time and
 * recheck the OK button.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Selmetra.Calibration.Metcal.Dialogs;

namespace Zaltevik.ProcedureSplitter
{
    public class TagViewModel : INotifyPropertyChanged
    {
        private readonly Tag _tag;
        private readonly TagViewModel _parent;
        private readonly List<TagViewModel> _nestedTags = new List<TagViewModel>();
        private readonly List<TagViewModel> _prerequisiteTags = new List<TagViewModel>();
        /// <summary>
        /// Not readonly because SetupPrerequisitesOf replaces it; it stays empty until that call.
        /// </summary>
        private List<TagViewModel> _isPrerequisiteOf = new List<TagViewModel>();
        private SolidColorBrush _tagColor;
        private bool _isEnabled;
        private readonly TagSelectorViewModel _tagSelectorVM;

        public TagViewModel(Tag tag, TagMap tagMap, TagViewModel parent, TagSelectorViewModel tagSelectorVM)
        {
            IsInitiallySelected = false;
            _tag = tag;
            _parent = parent;
            _tagSelectorVM = tagSelectorVM;

            if (_tag.HasNestedTags)
            {
                foreach (KeyValuePair<string, Tag> nestedTag in _tag.NestedTags)
                {
                    // Invalid nested tags get no wrapper, so they appear neither in NestedTags nor
                    // in the selector's dictionary.
                    if (nestedTag.Value.IsValid())
                    {
                        _nestedTags.Add(new TagViewModel(nestedTag.Value, tagMap, this, tagSelectorVM));
                    }
                }
            }

            SetIsEnabled();
        }

        /// <summary>
        /// Precedence is: DarkRed for a required tag, otherwise Gray when not enabled, otherwise
        /// Blue.
        /// </summary>
        private void SetTagColor()
        {
            _tagColor = new SolidColorBrush(Colors.Blue);
            if (!IsEnabled)
            {
                _tagColor = new SolidColorBrush(Colors.Gray);
            }

            if (_tag.IsRequired)
            {
                _tagColor = new SolidColorBrush(Colors.DarkRed);
            }

            OnPropertyChanged("TagColor");
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
        }

        public void SetupPrerequisites(Dictionary<string, TagViewModel> tagDictionary)
        {
            if (_tag.HasPrerequisites)
            {
                foreach (string prereq in _tag.Prerequisites)
                {
                    // Indexing throws KeyNotFoundException when a prerequisite name has no wrapper
                    // in the dictionary; a repeated name is added twice.
                    _prerequisiteTags.Add(tagDictionary[prereq]);
                }
            }
        }

        public void SetupPrerequisitesOf(Dictionary<string, TagViewModel> tagDictionary)
        {
            _isPrerequisiteOf = new List<TagViewModel>();
            //Check all the tags except itself.
            foreach (KeyValuePair<string, TagViewModel> tagViewModel in tagDictionary)
            {
                // Matching is by name, and the tag's own entry is skipped, so listing itself as a
                // prerequisite creates no reverse link.
                if (tagViewModel.Key != _tag.Name)
                {
                    foreach (var prereq in tagViewModel.Value._prerequisiteTags)
                    {
                        if (prereq.Name == _tag.Name)
                        {
                            _isPrerequisiteOf.Add(tagViewModel.Value);
                        }
                    }
                }
            }
        }

        public List<TagViewModel> IsPrerequisiteOf
        {
            get { return _isPrerequisiteOf; }
        }

        public void SetIsSelected(bool value, bool updateNestedTags, bool updateParent)
        {
            //Avoid loop.
            if (value == _tag.IsSelected)
                return;

            //If there are any selected prerequisiteOFs, then display a popup message and return.
            if (!value && IsPrerequisiteOf.Count > 0)
            {
                // Deselection is refused with a warning, and nothing changes, while any dependent
                // is still selected.
                foreach (var item in IsPrerequisiteOf)
                {
                    if (item.IsSelected)
                    {
                        MCMessageBox.ShowDialog("SECTION_REQUIRED_PREREQ", MBImage.Warning);
                        return;
                    }
                }
            }

            // The tag is written before propagating, so a cycle through prerequisites or parent
            // reaches the early return above instead of recursing without end.
            _tag.IsSelected = value;

            if (updateNestedTags)
            {
                // Children are told not to update their parent, since this node already holds the
                // new value.
                _nestedTags.ForEach(c => c.SetIsSelected(_tag.IsSelected, true, false));
            }

            // Only selecting pulls in prerequisites and the parent; deselecting leaves them as
            // they are.
            if (_tag.IsSelected)
            {
                _prerequisiteTags.ForEach(c => c.SetIsSelected(_tag.IsSelected, true, true));
                if (updateParent && _parent != null)
                {
                    // updateNestedTags is false so that selecting one child does not also select
                    // its siblings.
                    _parent.SetIsSelected(value, false, true);
                }
            }

            SetIsEnabled();
            // Each change resums the whole dictionary, so one cascade triggers several full sums.
            _tagSelectorVM.SumExecutionTime();
            _tagSelectorVM.SetOkButtonEnabled();
            OnPropertyChanged("IsSelected");
        }

        public bool IsInitiallySelected { get; set; }

        public bool IsSelected
        {
            get { return _tag.IsSelected; }
            set
            {
                SetIsSelected(value, true, true); //Set nested children too.
            }
        }

        public SolidColorBrush TagColor
        {
            get { return _tagColor; }
        }

        public void SetIsEnabled()
        {
            _isEnabled = true;
            SetTagColor();
            OnPropertyChanged("IsEnabled");
        }

        public string Name
        {
            get { return _tag.Name; }
        }

        public List<TagViewModel> NestedTags
        {
            get { return _nestedTags; }
        }

        public FontWeight ItemFontWeight
        {
            get
            {
                if (!_tag.HasRun)
                {
                    return FontWeights.Normal;
                }
                return FontWeights.Bold;
            }
        }

        public Tag Tag
        {
            get
            {
                return _tag;
            }
        }

        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }  // end class TagViewModel
}  // end namespace Metcal.ProcedureSplitter
