/*
 * Loads a project file's XML into a flat table of display strings keyed by TagSelectorStrings
 * constants, plus a parallel table of help texts, and exposes both for data binding. All parsing
 * happens in the constructor. A null stream yields a small placeholder set. Otherwise the first
 * element of each expected name under the root is read, and missing ones become empty strings.
 * Choosing an entry through SelectedProperty looks up its help text and assigns it to
 * SelectedPropertyDescription, which raises PropertyChanged for the view. GetAllReferenceModels
 * reads the 25 numbered standard settings back out of the table and joins them with commas,
 * skipping empty ones.
 */
namespace Zaltevik.ProcedureSplitter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;

    /// <summary>
    /// This class is the ViewModel for all the properties that are to be displayed. This includes the appropriate descriptions 
    /// as well as handling sequences that may be empty; this class also handles printing the reference models, so that it is 
    /// easily accessed elsewhere in the project
    /// </summary>
    public class PxePropertiesViewModel : INotifyPropertyChanged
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
        /// Constructor: populates the dictionaries based upon a stream containing the mcproj
        /// </summary>
        /// <param name="mcproj">the stream for the mcproj file</param>
        public PxePropertiesViewModel(Stream mcproj)
        {
            // means there is no mcproj, so create a default name property
            if (mcproj == null)
            {
                // With no project file only the name entry and the 25 standards exist, the
                // standards empty, since GetAllReferenceModels indexes them all; no descriptions
                // are added, so every selection leaves the description unchanged.
                _properties.Add(TagSelectorStrings.KEY_NAME_PROPERTY, TagSelectorStrings.KEY_NAME_DEFAULT_VALUE);
                _properties.Add(TagSelectorStrings.KEY_STANDARD1SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD2SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD3SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD4SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD5SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD6SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD7SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD8SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD9SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD10SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD11SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD12SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD13SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD14SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD15SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD16SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD17SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD18SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD19SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD20SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD21SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD22SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD23SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD24SETTING_PROPERTY, string.Empty);
                _properties.Add(TagSelectorStrings.KEY_STANDARD25SETTING_PROPERTY, string.Empty);
                // Returning here skips both the loading and the description tables, so this object
                // holds 26 entries against 41 on the loading path; indexing Properties with any
                // other key, such as the version key, throws KeyNotFoundException.
                return;
            }

            // The whole stream is read into memory before any element is examined; Load throws if
            // the content is not well-formed XML or has no root element, and then the constructor
            // fails before any entry is added.
            var doc = XDocument.Load(mcproj);
            // The view model disposes the stream it was given as soon as it is loaded, so callers
            // must not read from it afterwards; all later work uses the in-memory document.
            mcproj.Dispose();

            // should just be one element
            var spacedDoc = doc.Descendants().Select(n =>
                {
                    // Each element name is matched only together with this namespace URI, so a
                    // project file whose elements carry no namespace or a different one yields
                    // empty strings for every field rather than an error.
                    var nspace = @"http://schemas.microsoft.com/developer/msbuild/2003";
                    // doc.Descendants() yields elements in document order, so the first is the
                    // root; because Select is lazy and First takes one result, only the root is
                    // projected. Its Descendants search the entire tree at any depth, not just
                    // direct children, and for each name the first match in document order wins.
                    return new
                        {
                            Name = HandleEmptySequence(n.Descendants(XName.Get("Name", nspace))),
                            Version = HandleEmptySequence(n.Descendants(XName.Get("Version", nspace))),
                            PublishFileType = HandleEmptySequence(n.Descendants(XName.Get("PublishFileType", nspace))),
                            Company = HandleEmptySequence(n.Descendants(XName.Get("Company", nspace))),
                            Copyright = HandleEmptySequence(n.Descendants(XName.Get("Copyright", nspace))),
                            PackageDate = HandleEmptySequence(n.Descendants(XName.Get("PackageDate", nspace))),
                            Comments = HandleEmptySequence(n.Descendants(XName.Get("Comments", nspace))),
                            Validated =
                                HandleEmptySequence(n.Descendants(XName.Get("Validated", nspace))),
                            ValidationDate =
                                HandleEmptySequence(n.Descendants(XName.Get("ValidationDate", nspace))),
                            ValidatedBy = HandleEmptySequence(n.Descendants(XName.Get("ValidatedBy", nspace))),
                            ValidationComment =
                                HandleEmptySequence(n.Descendants(XName.Get("ValidationComment", nspace))),
                            LicensedProcedure =
                                HandleEmptySequence(n.Descendants(XName.Get("LicensedProcedure", nspace))),
                            LicensedBy = HandleEmptySequence(n.Descendants(XName.Get("LicensedBy", nspace))),
                            LicensedTo = HandleEmptySequence(n.Descendants(XName.Get("LicensedTo", nspace))),
                            Author = HandleEmptySequence(n.Descendants(XName.Get("Author", nspace))),
                            MinimumVersionRequired =
                                HandleEmptySequence(n.Descendants(XName.Get("MinimumVersionRequired", nspace))),

                            Standard1Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard1Setting", nspace))),
                            Standard2Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard2Setting", nspace))),
                            Standard3Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard3Setting", nspace))),
                            Standard4Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard4Setting", nspace))),
                            Standard5Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard5Setting", nspace))),
                            Standard6Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard6Setting", nspace))),
                            Standard7Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard7Setting", nspace))),
                            Standard8Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard8Setting", nspace))),
                            Standard9Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard9Setting", nspace))),
                            Standard10Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard10Setting", nspace))),
                            Standard11Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard11Setting", nspace))),
                            Standard12Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard12Setting", nspace))),
                            Standard13Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard13Setting", nspace))),
                            Standard14Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard14Setting", nspace))),
                            Standard15Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard15Setting", nspace))),
                            Standard16Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard16Setting", nspace))),
                            Standard17Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard17Setting", nspace))),
                            Standard18Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard18Setting", nspace))),
                            Standard19Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard19Setting", nspace))),
                            Standard20Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard20Setting", nspace))),
                            Standard21Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard21Setting", nspace))),
                            Standard22Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard22Setting", nspace))),
                            Standard23Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard23Setting", nspace))),
                            Standard24Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard24Setting", nspace))),
                            Standard25Model =
                                HandleEmptySequence(n.Descendants(XName.Get("Standard25Setting", nspace)))
                        };
                }).First();

            // Add throws ArgumentException on a repeated key, so each key used here must be
            // distinct; a field missing from the file is still added with an empty string, keeping
            // the key set fixed whatever the file contains.
            _properties.Add(TagSelectorStrings.KEY_NAME_PROPERTY, spacedDoc.Name);
            _properties.Add(TagSelectorStrings.KEY_VERSION_PROPERTY, spacedDoc.Version);
            _properties.Add(TagSelectorStrings.KEY_PUBLISH_FILE_TYPE_PROPERTY, spacedDoc.PublishFileType);
            _properties.Add(TagSelectorStrings.KEY_COMPANY_PROPERTY, spacedDoc.Company);
            _properties.Add(TagSelectorStrings.KEY_COPYRIGHT_PROPERTY, spacedDoc.Copyright);
            _properties.Add(TagSelectorStrings.KEY_PACKAGE_DATE_PROPERTY, spacedDoc.PackageDate);
            _properties.Add(TagSelectorStrings.KEY_COMMENTS_PROPERTY, spacedDoc.Comments);
            _properties.Add(TagSelectorStrings.KEY_AUTHOR_PROPERTY, spacedDoc.Author);
            _properties.Add(TagSelectorStrings.KEY_MINIMUM_VERSION_REQUIRED_PROPERTY, spacedDoc.MinimumVersionRequired);
            
            // Values keep the element text exactly, including any surrounding whitespace, and
            // GetAllReferenceModels carries that text unchanged into its joined string.
            _properties.Add(TagSelectorStrings.KEY_STANDARD1SETTING_PROPERTY, spacedDoc.Standard1Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD2SETTING_PROPERTY, spacedDoc.Standard2Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD3SETTING_PROPERTY, spacedDoc.Standard3Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD4SETTING_PROPERTY, spacedDoc.Standard4Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD5SETTING_PROPERTY, spacedDoc.Standard5Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD6SETTING_PROPERTY, spacedDoc.Standard6Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD7SETTING_PROPERTY, spacedDoc.Standard7Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD8SETTING_PROPERTY, spacedDoc.Standard8Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD9SETTING_PROPERTY, spacedDoc.Standard9Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD10SETTING_PROPERTY, spacedDoc.Standard10Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD11SETTING_PROPERTY, spacedDoc.Standard11Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD12SETTING_PROPERTY, spacedDoc.Standard12Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD13SETTING_PROPERTY, spacedDoc.Standard13Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD14SETTING_PROPERTY, spacedDoc.Standard14Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD15SETTING_PROPERTY, spacedDoc.Standard15Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD16SETTING_PROPERTY, spacedDoc.Standard16Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD17SETTING_PROPERTY, spacedDoc.Standard17Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD18SETTING_PROPERTY, spacedDoc.Standard18Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD19SETTING_PROPERTY, spacedDoc.Standard19Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD20SETTING_PROPERTY, spacedDoc.Standard20Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD21SETTING_PROPERTY, spacedDoc.Standard21Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD22SETTING_PROPERTY, spacedDoc.Standard22Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD23SETTING_PROPERTY, spacedDoc.Standard23Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD24SETTING_PROPERTY, spacedDoc.Standard24Model);
            _properties.Add(TagSelectorStrings.KEY_STANDARD25SETTING_PROPERTY, spacedDoc.Standard25Model);

            // the validated value may be missing, so default it to false
            if (string.IsNullOrWhiteSpace(spacedDoc.Validated))
            {
                // IsNullOrWhiteSpace also catches an element holding only spaces, so both an
                // absent Validated element and one containing " " give the stored text "False".
                _properties.Add(TagSelectorStrings.KEY_VALIDATED_PROPERTY, "False");
            }
            else
            {
                // Any other text is kept verbatim without parsing, so "true", "yes" or "1" are
                // stored as written; nothing limits the value to True or False.
                _properties.Add(TagSelectorStrings.KEY_VALIDATED_PROPERTY, spacedDoc.Validated);
            }
            
            // Unlike Validated, these three fields get no default and are stored as empty strings
            // when absent.
            _properties.Add(TagSelectorStrings.KEY_VALIDATION_DATE_PROPERTY, spacedDoc.ValidationDate);
            _properties.Add(TagSelectorStrings.KEY_VALIDATED_BY_PROPERTY, spacedDoc.ValidatedBy);
            _properties.Add(TagSelectorStrings.KEY_VALIDATION_COMMENT_PROPERTY, spacedDoc.ValidationComment);
            
            // The licensing fields are likewise stored as found, empty when the element is
            // missing.
            _properties.Add(TagSelectorStrings.KEY_LICENSED_PROCEDURE_PROPERTY, spacedDoc.LicensedProcedure);
            _properties.Add(TagSelectorStrings.KEY_LICENSED_BY_PROPERTY, spacedDoc.LicensedBy);
            _properties.Add(TagSelectorStrings.KEY_LICENSED_TO_PROPERTY, spacedDoc.LicensedTo);
            
            // The descriptions mirror the 41 property keys one for one, so on this path every
            // selectable entry has help text and the SelectedProperty lookup succeeds; a new
            // property added without a matching description here leaves the previous description
            // showing when it is selected.
            _descriptions.Add(TagSelectorStrings.KEY_NAME_PROPERTY, TagSelectorStrings.KEY_NAME_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_VERSION_PROPERTY, TagSelectorStrings.KEY_VERSION_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_PUBLISH_FILE_TYPE_PROPERTY, TagSelectorStrings.KEY_PUBLISH_FILE_TYPE_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_COMPANY_PROPERTY, TagSelectorStrings.KEY_COMPANY_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_COPYRIGHT_PROPERTY, TagSelectorStrings.KEY_COPYRIGHT_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_PACKAGE_DATE_PROPERTY, TagSelectorStrings.KEY_PACKAGE_DATE_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_COMMENTS_PROPERTY, TagSelectorStrings.KEY_COMMENTS_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_AUTHOR_PROPERTY, TagSelectorStrings.KEY_AUTHOR_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_MINIMUM_VERSION_REQUIRED_PROPERTY, TagSelectorStrings.KEY_MINIMUM_VERSION_REQUIRED_DESCRIPTION);

            _descriptions.Add(TagSelectorStrings.KEY_STANDARD1SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD1SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD2SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD2SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD3SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD3SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD4SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD4SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD5SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD5SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD6SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD6SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD7SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD7SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD8SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD8SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD9SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD9SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD10SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD10SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD11SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD11SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD12SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD12SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD13SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD13SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD14SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD14SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD15SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD15SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD16SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD16SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD17SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD17SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD18SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD18SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD19SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD19SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD20SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD20SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD21SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD21SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD22SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD22SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD23SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD23SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD24SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD24SETTING_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_STANDARD25SETTING_PROPERTY, TagSelectorStrings.KEY_STANDARD25SETTING_DESCRIPTION);

            _descriptions.Add(TagSelectorStrings.KEY_VALIDATED_PROPERTY, TagSelectorStrings.KEY_VALIDATED_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_VALIDATION_DATE_PROPERTY, TagSelectorStrings.KEY_VALIDATION_DATE_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_VALIDATED_BY_PROPERTY, TagSelectorStrings.KEY_VALIDATED_BY_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_VALIDATION_COMMENT_PROPERTY, TagSelectorStrings.KEY_VALIDATION_COMMENT_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_LICENSED_PROCEDURE_PROPERTY, TagSelectorStrings.KEY_LICENSED_PROCEDURE_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_LICENSED_BY_PROPERTY, TagSelectorStrings.KEY_LICENSED_BY_DESCRIPTION);
            _descriptions.Add(TagSelectorStrings.KEY_LICENSED_TO_PROPERTY, TagSelectorStrings.KEY_LICENSED_TO_DESCRIPTION);
        }

        /// <summary>
        /// method that combines all the reference models found in the mcproj file into a single string separated by commas, so that 
        /// it can be displayed in a textbox
        /// </summary>
        /// <returns>a list of all the reference models used by a PXE</returns>
        public string GetAllReferenceModels()
        {
            // The 25 standard values are visited in order 1 to 25 and joined by AppendString.
            // Example: values "", "A", "", "B" with the rest empty give "A, B"; all empty gives an
            // empty string. Each indexer throws KeyNotFoundException if its key is absent, which
            // neither constructor path allows.
            var sb = new StringBuilder();
            // The first value arrives while the builder is empty, so AppendString appends it
            // unchecked; an empty value leaves the builder empty and lets the next nonempty value
            // become the first item without a leading comma.
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD1SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD2SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD3SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD4SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD5SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD6SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD7SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD8SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD9SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD10SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD11SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD12SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD13SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD14SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD15SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD16SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD17SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD18SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD19SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD20SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD21SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD22SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD23SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD24SETTING_PROPERTY]);
            AppendString(ref sb, _properties[TagSelectorStrings.KEY_STANDARD25SETTING_PROPERTY]);
            // There is never a trailing separator, because a separator is only written just before
            // a nonempty value that follows existing text.
            return sb.ToString();
        }

        /// <summary>
        /// public accessor for the dictionary
        /// </summary>
        public Dictionary<string, string> Properties
        {
            get
            {
                // Returns the live dictionary itself, not a copy, so changes a caller makes, such
                // as editing a standard setting, show up in later GetAllReferenceModels results
                // and in the bound list.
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
                // The new pair is stored before the lookup, so the selection changes even when no
                // description is found; no change notification is raised for SelectedProperty
                // itself, only for the description.
                _selectedProperty = value;
                // A key missing from _descriptions throws KeyNotFoundException and the default
                // pair, whose key is null, throws ArgumentNullException; the empty catch swallows
                // both, leaving SelectedPropertyDescription at its previous value with no
                // notification.
                try
                {
                    // Assigning through the property rather than the field is what raises
                    // PropertyChanged, so the bound description text updates.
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
                // The field is updated and the event raised on every assignment, even when the new
                // text equals the old one.
                _selectedPropertyDescription = value;
                // The name passed must match this property's name exactly, or bound views
                // listening for it will not refresh.
                OnPropertyChanged("SelectedPropertyDescription");
            }
        }

        /// <summary>
        /// used to handle any empty sequences when creating the property dictionary.
        /// </summary>
        /// <param name="seq">the sequence to check</param>
        /// <returns>the sequence or an empty string if nothing was in there</returns>
        private string HandleEmptySequence(IEnumerable<XElement> seq)
        {
            // Count() walks the whole sequence and First() starts it again, so with duplicated
            // elements the first in document order is used. Value is the concatenated text of the
            // element and all its descendants, e.g. <Name>Pump <b>A</b></Name> gives "Pump A"; an
            // absent element gives an empty string, never null.
            return seq.Count() == 0 ? string.Empty : seq.First().Value;
        }

        /// <summary>
        /// method for helping to combine all reference models in a string; takes in a string builder and a string and appends the string
        /// to the string builder only if it has one in it.
        /// </summary>
        /// <param name="main">the main string buidler</param>
        /// <param name="append">the second string</param>
        private void AppendString(ref StringBuilder main, string append)
        {
            // A null builder makes the call do nothing at all.
            if (main != null)
            {
                // While nothing has been written the value is appended without any check, so an
                // empty value keeps the length at zero and the next call is again treated as the
                // first; a whitespace value such as " " is kept, making the length 1, so a later
                // "A" yields " , A".
                if (main.Length == 0)
                {
                    main.Append(append);
                }
                else
                {
                    // Empty values after the first item are skipped, so gaps in the numbering
                    // never produce doubled separators like "A, , B".
                    if (!string.IsNullOrEmpty(append))
                    {
                        // The separator, a comma and one space, is written before each later value
                        // rather than after each value.
                        main.Append(", " + append);
                    }
                }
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
            // With no subscribers the event field is null and nothing is raised.
            if (PropertyChanged != null)
            {
                // Handlers run synchronously on the calling thread, with this instance as sender,
                // before the setter that triggered them returns.
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        #endregion
    }
}
