namespace Zaltevik.ProcedureSplitter
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;

    /// <summary>
    /// This class is the ViewModel for all the properties that are to be displayed, but for a tag instead of a PXE. This includes the 
    /// appropriate descriptions as well as handling sequences that may be empty
    /// </summary>
    public class TagPropertiesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// the dictionary that holds all the properties
        /// </summary>
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        /// <summary>
        /// the selected property from the user
        /// </summary>
        private KeyValuePair<string, string> _selectedProperty;

        /// <summary>
        /// the dictionary that holds all the descriptions of each property
        /// </summary>
        private readonly Dictionary<string, string> _descriptions = new Dictionary<string, string>();

        /// <summary>
        /// the string holding the current selected description
        /// </summary>
        private string _selectedPropertyDescription = "";

        /// <summary>
        /// empty constructor needed for binding
        /// </summary>
        public TagPropertiesViewModel()
        {
        }

        /// <summary>
        /// Constructor: populates the dictionaries based upon a Tag object
        /// </summary>
        /// <param name="tag">the tag used</param>
        public TagPropertiesViewModel(Tag tag)
        {
            // The indexer assignment is used instead of Add, so a repeated key overwrites rather
            // than throws; a null tag throws NullReferenceException here.
            _properties[TagSelectorStrings.KEY_TAG_NAME_PROPERTY] = tag.Name;
            _properties[TagSelectorStrings.KEY_TAG_DESCRIPTION_PROPERTY] = tag.Description;
            _properties[TagSelectorStrings.KEY_TAG_NOTES_PROPERTY] = tag.Notes;
            _properties[TagSelectorStrings.KEY_TAG_REQUIRED_PROPERTY] = tag.IsRequired.ToString();
            _properties[TagSelectorStrings.KEY_TAG_HAS_OPERATOR_PROMPTS_PROPERTY] = tag.HasOperatorPrompts.ToString();

            var time = tag.ExecutionTimeInMinutes.ToString();
            // This branch only runs if ExecutionTimeInMinutes converts to an empty string, as a
            // nullable with no value does, and then shows the default wrapped in angle brackets.
            if (time == "")
            {
                time = "<" + TagSelectorStrings.KEY_TAG_EXECUTION_TIME_MINUTES_DEFAULT_VALUE + ">";
            }

            _properties[TagSelectorStrings.KEY_TAG_EXECUTION_TIME_MINUTES_PROPERTY] = time;
            
            var builder = new StringBuilder();
            if (tag.HasPrerequisites)
            {
                foreach (var s in tag.Prerequisites)
                {
                    // AppendLine puts one prerequisite per line; the Trim below removes the
                    // trailing line break left after the last one, plus any outer whitespace of
                    // the first and last names.
                    builder.AppendLine(s);
                }
            }
            else
            {
                // With no prerequisites the entry shows the default text in angle brackets rather
                // than being left blank.
                builder.Append("<" + TagSelectorStrings.KEY_TAG_PREREQUISITE_TAGS_DEFAULT_VALUE + ">");
            }

            _properties[TagSelectorStrings.KEY_TAG_PREREQUISITE_TAGS_PROPERTY] = builder.ToString().Trim();

            _properties[TagSelectorStrings.KEY_TAG_PROCEDURE_PROPERTY] = tag.ProcedureName;
            _properties[TagSelectorStrings.KEY_TAG_STARTING_LABEL_PROPERTY] = tag.StartingLabel;
            _properties[TagSelectorStrings.KEY_TAG_ENDING_LABEL_PROPERTY] = tag.EndingLabel;

            // this is only on run time properties
            if (tag.HasRunDisplayValue.HasValue)
            {
                // The executed entry is only added when a run value exists, so its key is absent
                // from Properties for tags that have not been run.
                _properties[TagSelectorStrings.KEY_TAG_EXECUTED_PROPERTY] = tag.HasRunDisplayValue.Value ?
                    TagSelectorStrings.KEY_TAG_YES_VALUE : TagSelectorStrings.KEY_TAG_NO_VALUE;
            }
            
            _descriptions[TagSelectorStrings.KEY_TAG_NAME_PROPERTY] = TagSelectorStrings.KEY_TAG_NAME_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_DESCRIPTION_PROPERTY] = TagSelectorStrings.KEY_TAG_DESCRIPTION_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_NOTES_PROPERTY] = TagSelectorStrings.KEY_TAG_NOTES_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_REQUIRED_PROPERTY] = TagSelectorStrings.KEY_TAG_REQUIRED_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_HAS_OPERATOR_PROMPTS_PROPERTY] = TagSelectorStrings.KEY_TAG_HAS_OPERATOR_PROMPTS_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_EXECUTION_TIME_MINUTES_PROPERTY] = TagSelectorStrings.KEY_TAG_EXECUTION_TIME_MINUTES_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_PREREQUISITE_TAGS_PROPERTY] = TagSelectorStrings.KEY_TAG_PREREQUISITE_TAGS_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_PROCEDURE_PROPERTY] = TagSelectorStrings.KEY_TAG_PROCEDURE_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_STARTING_LABEL_PROPERTY] = TagSelectorStrings.KEY_TAG_STARTING_LABEL_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_ENDING_LABEL_PROPERTY] = TagSelectorStrings.KEY_TAG_ENDING_LABEL_DESCRIPTION;
            // Descriptions exist for the executed and nested tags keys even when those properties
            // are absent, so the two dictionaries need not hold the same keys; only a selected key
            // without a description is skipped.
            _descriptions[TagSelectorStrings.KEY_TAG_EXECUTED_PROPERTY] = TagSelectorStrings.KEY_TAG_EXECUTED_DESCRIPTION;
            _descriptions[TagSelectorStrings.KEY_TAG_NESTED_TAGS_PROPERTY] = TagSelectorStrings.KEY_TAG_NESTED_TAGS_DESCRIPTION;
        }

        /// <summary>
        /// public accessor for the dictionary
        /// </summary>
        public Dictionary<string, string> Properties
        {
            // The live dictionary is returned; with the empty constructor it starts with no
            // entries, and SelectedProperty never finds a description.
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// public accessor for the the selected property object. this is the binding for the main window selection list.
        /// if the property exists, then it has a description
        /// </summary>
        public KeyValuePair<string, string> SelectedProperty 
        { 
            get
            {
                return _selectedProperty;
            }

            set
            { 
                _selectedProperty = value;
                // A missing key, or the null key of a default KeyValuePair, throws and is
                // swallowed, so the previously shown description remains.
                try
                {
                    SelectedPropertyDescription = _descriptions[_selectedProperty.Key];
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// accessor for the selected property description; used for the main window as well as the property indicator pop up window
        /// </summary>
        public string SelectedPropertyDescription
        {
            get
            {
                return _selectedPropertyDescription;
            }

            set 
            { 
                _selectedPropertyDescription = value;
                OnPropertyChanged("SelectedPropertyDescription");
            }
        }
        
        #region Binding code
        /// <summary>
        /// binding event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// handles the PropertyChanged event when it happens
        /// </summary>
        /// <param name="prop">the property changed</param>
        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        #endregion
    }
}
