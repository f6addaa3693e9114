using Zaltevik.i18n;

namespace Zaltevik.ProcedureSplitter
{
    /// <summary>
    /// Provides access to all the UI strings for the <see cref="TagSelectorWindow"/> class.
    /// </summary>
    public static class TagSelectorStrings
    {
        #region Pxe UI Names
        /// <summary>
        /// Provides access to the message with ref: KEY_VERSION_PROPERTY.
        /// </summary>
        public static string KEY_VERSION_PROPERTY
        {
            // Each getter looks the key up again on every read, so the text follows whatever
            // language L.Instance holds at that moment. Binding code that reads these once will
            // keep the old text after a language switch until it reads them again.
            get { return L.Instance.__("KEY_VERSION_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_PUBLISH_FILE_TYPE_PROPERTY.
        /// </summary>
        public static string KEY_PUBLISH_FILE_TYPE_PROPERTY
        {
            get { return L.Instance.__("KEY_PUBLISH_FILE_TYPE_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_COMPANY_PROPERTY.
        /// </summary>
        public static string KEY_COMPANY_PROPERTY
        {
            get { return L.Instance.__("KEY_COMPANY_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_COPYRIGHT_PROPERTY.
        /// </summary>
        public static string KEY_COPYRIGHT_PROPERTY
        {
            get { return L.Instance.__("KEY_COPYRIGHT_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_PACKAGE_DATE_PROPERTY.
        /// </summary>
        public static string KEY_PACKAGE_DATE_PROPERTY
        {
            get { return L.Instance.__("KEY_PACKAGE_DATE_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_REFERENCES_PROPERTY.
        /// </summary>
        public static string KEY_REFERENCES_PROPERTY
        {
            get { return L.Instance.__("KEY_REFERENCES_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_COMMENTS_PROPERTY.
        /// </summary>
        public static string KEY_COMMENTS_PROPERTY
        {
            get { return L.Instance.__("KEY_COMMENTS_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_PATH_PROPERTY.
        /// </summary>
        public static string KEY_PATH_PROPERTY
        {
            get { return L.Instance.__("KEY_PATH_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_VALIDATED_PROPERTY.
        /// </summary>
        public static string KEY_VALIDATED_PROPERTY
        {
            get { return L.Instance.__("KEY_VALIDATED_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_VALIDATION_DATE_PROPERTY.
        /// </summary>
        public static string KEY_VALIDATION_DATE_PROPERTY
        {
            get { return L.Instance.__("KEY_VALIDATION_DATE_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_VALIDATED_BY_PROPERTY.
        /// </summary>
        public static string KEY_VALIDATED_BY_PROPERTY
        {
            get { return L.Instance.__("KEY_VALIDATED_BY_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_VALIDATION_COMMENT_PROPERTY.
        /// </summary>
        public static string KEY_VALIDATION_COMMENT_PROPERTY
        {
            get { return L.Instance.__("KEY_VALIDATION_COMMENT_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_LICENSED_PROCEDURE_PROPERTY.
        /// </summary>
        public static string KEY_LICENSED_PROCEDURE_PROPERTY
        {
            get { return L.Instance.__("KEY_LICENSED_PROCEDURE_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_LICENSED_BY_PROPERTY.
        /// </summary>
        public static string KEY_LICENSED_BY_PROPERTY
        {
            get { return L.Instance.__("KEY_LICENSED_BY_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_LICENSED_TO_PROPERTY.
        /// </summary>
        public static string KEY_LICENSED_TO_PROPERTY
        {
            get { return L.Instance.__("KEY_LICENSED_TO_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_AUTHOR_PROPERTY.
        /// </summary>
        public static string KEY_AUTHOR_PROPERTY
        {
            get { return L.Instance.__("KEY_AUTHOR_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_MINIMUM_VERSION_REQUIRED_PROPERTY.
        /// </summary>
        public static string KEY_MINIMUM_VERSION_REQUIRED_PROPERTY
        {
            get { return L.Instance.__("KEY_MINIMUM_VERSION_REQUIRED_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD1SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD1SETTING_PROPERTY
        {
            // The STANDARD1 to STANDARD25 settings form one numbered run. The property and
            // description regions each hold exactly these 25, so adding a 26th means adding it to
            // both regions with the same numbering pattern.
            get { return L.Instance.__("KEY_STANDARD1SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD2SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD2SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD2SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD3SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD3SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD3SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD4SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD4SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD4SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD5SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD5SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD5SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD6SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD6SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD6SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD7SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD7SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD7SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD8SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD8SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD8SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD9SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD9SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD9SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD10SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD10SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD10SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD11SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD11SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD11SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD12SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD12SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD12SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD13SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD13SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD13SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD14SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD14SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD14SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD15SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD15SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD15SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD16SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD16SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD16SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD17SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD17SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD17SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD18SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD18SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD18SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD19SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD19SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD19SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD20SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD20SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD20SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD21SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD21SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD21SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD22SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD22SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD22SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD23SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD23SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD23SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD24SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD24SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD24SETTING_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD25SETTING_PROPERTY.
        /// </summary>
        public static string KEY_STANDARD25SETTING_PROPERTY
        {
            get { return L.Instance.__("KEY_STANDARD25SETTING_PROPERTY"); }
        }

        /// <summary>
        /// Provides access to the message with ref: Name.
        /// </summary>
        public static string KEY_NAME_PROPERTY
        {
            // This looks up the plain key "Name", not a KEY_ style key. KEY_UI_NAME_COLUMN_LABEL
            // and KEY_TAG_NAME_PROPERTY use the same key, so retranslating "Name" changes the
            // package property label, the grid column heading and the section name label together.
            get { return L.Instance.__("Name"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_NAME_DESCRIPTION.
        /// </summary>
        public static string KEY_NAME_DESCRIPTION
        {
            // This key pairs with KEY_NAME_PROPERTY above even though that property uses the
            // shared "Name" key. The description therefore has its own catalogue entry while the
            // label does not.
            get { return L.Instance.__("KEY_NAME_DESCRIPTION"); }
        }
        #region Pxe Section Descriptions
        /// <summary>
        /// Provides access to the message with ref: KEY_VERSION_DESCRIPTION.
        /// </summary>
        public static string KEY_VERSION_DESCRIPTION
        {
            get { return L.Instance.__("KEY_VERSION_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_PUBLISH_FILE_TYPE_DESCRIPTION.
        /// </summary>
        public static string KEY_PUBLISH_FILE_TYPE_DESCRIPTION
        {
            get { return L.Instance.__("KEY_PUBLISH_FILE_TYPE_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_COMPANY_DESCRIPTION.
        /// </summary>
        public static string KEY_COMPANY_DESCRIPTION
        {
            get { return L.Instance.__("KEY_COMPANY_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_COPYRIGHT_DESCRIPTION.
        /// </summary>
        public static string KEY_COPYRIGHT_DESCRIPTION
        {
            get { return L.Instance.__("KEY_COPYRIGHT_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_PACKAGE_DATE_DESCRIPTION.
        /// </summary>
        public static string KEY_PACKAGE_DATE_DESCRIPTION
        {
            get { return L.Instance.__("KEY_PACKAGE_DATE_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_COMMENTS_DESCRIPTION.
        /// </summary>
        public static string KEY_COMMENTS_DESCRIPTION
        {
            get { return L.Instance.__("KEY_COMMENTS_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_VALIDATED_DESCRIPTION.
        /// </summary>
        public static string KEY_VALIDATED_DESCRIPTION
        {
            get { return L.Instance.__("KEY_VALIDATED_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_VALIDATION_DATE_DESCRIPTION.
        /// </summary>
        public static string KEY_VALIDATION_DATE_DESCRIPTION
        {
            get { return L.Instance.__("KEY_VALIDATION_DATE_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_VALIDATED_BY_DESCRIPTION.
        /// </summary>
        public static string KEY_VALIDATED_BY_DESCRIPTION
        {
            get { return L.Instance.__("KEY_VALIDATED_BY_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_VALIDATION_COMMENT_DESCRIPTION.
        /// </summary>
        public static string KEY_VALIDATION_COMMENT_DESCRIPTION
        {
            get { return L.Instance.__("KEY_VALIDATION_COMMENT_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_LICENSED_PROCEDURE_DESCRIPTION.
        /// </summary>
        public static string KEY_LICENSED_PROCEDURE_DESCRIPTION
        {
            get { return L.Instance.__("KEY_LICENSED_PROCEDURE_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_LICENSED_BY_DESCRIPTION.
        /// </summary>
        public static string KEY_LICENSED_BY_DESCRIPTION
        {
            get { return L.Instance.__("KEY_LICENSED_BY_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_LICENSED_TO_DESCRIPTION.
        /// </summary>
        public static string KEY_LICENSED_TO_DESCRIPTION
        {
            get { return L.Instance.__("KEY_LICENSED_TO_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_AUTHOR_DESCRIPTION.
        /// </summary>
        public static string KEY_AUTHOR_DESCRIPTION
        {
            get { return L.Instance.__("KEY_AUTHOR_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_MINIMUM_VERSION_REQUIRED_DESCRIPTION.
        /// </summary>
        public static string KEY_MINIMUM_VERSION_REQUIRED_DESCRIPTION
        {
            get { return L.Instance.__("KEY_MINIMUM_VERSION_REQUIRED_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD1SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD1SETTING_DESCRIPTION
        {
            // The descriptions use the same STANDARDnSETTING numbering as the labels in the names
            // region. Label n and description n must stay matched when entries are added or
            // renumbered.
            get { return L.Instance.__("KEY_STANDARD1SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD2SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD2SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD2SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD3SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD3SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD3SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD4SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD4SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD4SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD5SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD5SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD5SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD6SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD6SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD6SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD7SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD7SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD7SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD8SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD8SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD8SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD9SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD9SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD9SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD10SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD10SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD10SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD11SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD11SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD11SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD12SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD12SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD12SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD13SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD13SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD13SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD14SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD14SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD14SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD15SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD15SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD15SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD16SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD16SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD16SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD17SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD17SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD17SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD18SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD18SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD18SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD19SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD19SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD19SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD20SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD20SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD20SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD21SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD21SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD21SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD22SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD22SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD22SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD23SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD23SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD23SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD24SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD24SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD24SETTING_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_STANDARD25SETTING_DESCRIPTION.
        /// </summary>
        public static string KEY_STANDARD25SETTING_DESCRIPTION
        {
            get { return L.Instance.__("KEY_STANDARD25SETTING_DESCRIPTION"); }
        }
        #endregion
        #region Pxe Section Default Values
        /// <summary>
        /// Provides access to the message with ref: M_LBL_CL_TESTRUN.
        /// </summary>
        public static string KEY_NAME_DEFAULT_VALUE
        {
            // The default package name comes from the key M_LBL_CL_TESTRUN, whose name differs
            // from this property's name. That key can also be used outside this dialog, so
            // changing its translation changes this default as well.
            get { return L.Instance.__("M_LBL_CL_TESTRUN"); }
        }
        #endregion
        #endregion

        #region Pxe UI strings
        /// <summary>
        /// Provides access to the message with ref: KEY_UI_SELECT_INSTRUMENT_LINE_LABEL.
        /// </summary>
        public static string KEY_UI_SELECT_INSTRUMENT_LINE_LABEL
        {
            // The UI strings below are the dialog's headings, buttons and column labels rather
            // than property names, and they sit in a separate region for that reason.
            get { return L.Instance.__("KEY_UI_SELECT_INSTRUMENT_LINE_LABEL"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_UI_PXE_PROPERTIES_LABEL.
        /// </summary>
        public static string KEY_UI_PXE_PROPERTIES_LABEL
        {
            get { return L.Instance.__("KEY_UI_PXE_PROPERTIES_LABEL"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_UI_SELECT_TAGGED_SECTIONS_LABEL.
        /// </summary>
        public static string KEY_UI_SELECT_TAGGED_SECTIONS_LABEL
        {
            get { return L.Instance.__("KEY_UI_SELECT_TAGGED_SECTIONS_LABEL"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_UI_SELECTED_TAG_PROPERTIES_LABEL.
        /// </summary>
        public static string KEY_UI_SELECTED_TAG_PROPERTIES_LABEL
        {
            get { return L.Instance.__("KEY_UI_SELECTED_TAG_PROPERTIES_LABEL"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_UI_SELECT_ALL_BUTTON_TEXT.
        /// </summary>
        public static string KEY_UI_SELECT_ALL_BUTTON_TEXT
        {
            get { return L.Instance.__("KEY_UI_SELECT_ALL_BUTTON_TEXT"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_UI_CLEAR_ALL_BUTTON_TEXT.
        /// </summary>
        public static string KEY_UI_CLEAR_ALL_BUTTON_TEXT
        {
            get { return L.Instance.__("KEY_UI_CLEAR_ALL_BUTTON_TEXT"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_UI_PXE_PROPERTY_DESCRIPTION.
        /// </summary>
        public static string KEY_UI_PXE_PROPERTY_DESCRIPTION
        {
            get { return L.Instance.__("KEY_UI_PXE_PROPERTY_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_UI_PROPERTY_DESCRIPTION.
        /// </summary>
        public static string KEY_UI_PROPERTY_DESCRIPTION
        {
            get { return L.Instance.__("KEY_UI_PROPERTY_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: Procedure.
        /// </summary>
        public static string KEY_UI_PROCEDURE_VALUE
        {
            // This uses the plain key "Procedure", shared with KEY_TAG_PROCEDURE_PROPERTY.
            // Changing that catalogue entry changes both the package-level value and the section
            // property label.
            get { return L.Instance.__("Procedure"); }
        }
        /// <summary>
        /// Provides access to the message with ref: Name.
        /// </summary>
        public static string KEY_UI_NAME_COLUMN_LABEL
        {
            // This is the shared "Name" key also used by KEY_NAME_PROPERTY and
            // KEY_TAG_NAME_PROPERTY. The column heading cannot be worded differently from those
            // labels without giving it its own key.
            get { return L.Instance.__("Name"); }
        }
        /// <summary>
        /// Provides access to the message with ref: Value.
        /// </summary>
        public static string KEY_UI_VALUE_COLUMN_LABEL
        {
            // This uses the plain key "Value". Any other screen that looks up "Value" shares the
            // same translation.
            get { return L.Instance.__("Value"); }
        }
        /// <summary>
        /// Provides access to the message with ref: OK.
        /// </summary>
        public static string KEY_UI_OK_BUTTON_TEXT
        {
            // The "OK" and "Cancel" keys are generic. Their translations are whatever the shared
            // catalogue holds for those words, not text specific to this dialog.
            get { return L.Instance.__("OK"); }
        }
        /// <summary>
        /// Provides access to the message with ref: Cancel.
        /// </summary>
        public static string KEY_UI_CANCEL_BUTTON_TEXT
        {
            get { return L.Instance.__("Cancel"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_UI_ESTIMATED_RUN_TIME_TEXT.
        /// </summary>
        public static string KEY_UI_ESTIMATED_RUN_TIME_TEXT
        {
            // Only the label text is localized here. Any run time shown next to it is produced
            // elsewhere.
            get { return L.Instance.__("KEY_UI_ESTIMATED_RUN_TIME_TEXT"); }
        }
        #endregion

        #region Tag UI Names
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_DESCRIPTION_PROPERTY.
        /// </summary>
        public static string KEY_TAG_DESCRIPTION_PROPERTY
        {
            get { return L.Instance.__("KEY_TAG_DESCRIPTION_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: IsMandatory.
        /// </summary>
        public static string KEY_TAG_REQUIRED_PROPERTY
        {
            // This is looked up under "IsMandatory" rather than a KEY_TAG_ style key, although the
            // property is named REQUIRED. Its description at KEY_TAG_REQUIRED_DESCRIPTION still
            // uses the KEY_TAG_ form, so the label and description live under differently styled
            // keys.
            get { return L.Instance.__("IsMandatory"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_HAS_OPERATOR_PROMPTS_PROPERTY.
        /// </summary>
        public static string KEY_TAG_HAS_OPERATOR_PROMPTS_PROPERTY
        {
            get { return L.Instance.__("KEY_TAG_HAS_OPERATOR_PROMPTS_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_EXECUTION_TIME_MINUTES_PROPERTY.
        /// </summary>
        public static string KEY_TAG_EXECUTION_TIME_MINUTES_PROPERTY
        {
            // Only the label is returned here. The description and the default value for execution
            // time have their own keys further down.
            get { return L.Instance.__("KEY_TAG_EXECUTION_TIME_MINUTES_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_PREREQUISITE_TAGS_PROPERTY.
        /// </summary>
        public static string KEY_TAG_PREREQUISITE_TAGS_PROPERTY
        {
            get { return L.Instance.__("KEY_TAG_PREREQUISITE_TAGS_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_NOTES_PROPERTY.
        /// </summary>
        public static string KEY_TAG_NOTES_PROPERTY
        {
            get { return L.Instance.__("KEY_TAG_NOTES_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_STARTING_LABEL_PROPERTY.
        /// </summary>
        public static string KEY_TAG_STARTING_LABEL_PROPERTY
        {
            get { return L.Instance.__("KEY_TAG_STARTING_LABEL_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_ENDING_LABEL_PROPERTY.
        /// </summary>
        public static string KEY_TAG_ENDING_LABEL_PROPERTY
        {
            get { return L.Instance.__("KEY_TAG_ENDING_LABEL_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_EXECUTED_PROPERTY.
        /// </summary>
        public static string KEY_TAG_EXECUTED_PROPERTY
        {
            get { return L.Instance.__("KEY_TAG_EXECUTED_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_NESTED_TAGS_PROPERTY.
        /// </summary>
        public static string KEY_TAG_NESTED_TAGS_PROPERTY
        {
            get { return L.Instance.__("KEY_TAG_NESTED_TAGS_PROPERTY"); }
        }
        /// <summary>
        /// Provides access to the message with ref: Name.
        /// </summary>
        public static string KEY_TAG_NAME_PROPERTY
        {
            // This is the third use of the shared "Name" key. The section name label always reads
            // the same as the package name label and the name column heading.
            get { return L.Instance.__("Name"); }
        }
        /// <summary>
        /// Provides access to the message with ref: Procedure.
        /// </summary>
        public static string KEY_TAG_PROCEDURE_PROPERTY
        {
            // This shares the "Procedure" key with KEY_UI_PROCEDURE_VALUE, so the section property
            // label and that value always translate identically.
            get { return L.Instance.__("Procedure"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_NAME_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_NAME_DESCRIPTION
        {
            // The section name and section description texts sit in the names region rather than
            // in the Tag Section Descriptions region that follows. Look here as well when checking
            // that every section property has a description.
            get { return L.Instance.__("KEY_TAG_NAME_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_DESCRIPTION_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_DESCRIPTION_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_DESCRIPTION_DESCRIPTION"); }
        }
        #endregion
        #region Tag Section Descriptions
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_REQUIRED_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_REQUIRED_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_REQUIRED_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_HAS_OPERATOR_PROMPTS_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_HAS_OPERATOR_PROMPTS_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_HAS_OPERATOR_PROMPTS_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_EXECUTION_TIME_MINUTES_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_EXECUTION_TIME_MINUTES_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_EXECUTION_TIME_MINUTES_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_PREREQUISITE_TAGS_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_PREREQUISITE_TAGS_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_PREREQUISITE_TAGS_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_NOTES_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_NOTES_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_NOTES_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_PROCEDURE_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_PROCEDURE_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_PROCEDURE_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_STARTING_LABEL_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_STARTING_LABEL_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_STARTING_LABEL_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_ENDING_LABEL_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_ENDING_LABEL_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_ENDING_LABEL_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_EXECUTED_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_EXECUTED_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_EXECUTED_DESCRIPTION"); }
        }
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_NESTED_TAGS_DESCRIPTION.
        /// </summary>
        public static string KEY_TAG_NESTED_TAGS_DESCRIPTION
        {
            get { return L.Instance.__("KEY_TAG_NESTED_TAGS_DESCRIPTION"); }
        }
        #endregion
        #region Tag Section Default Values
        /// <summary>
        /// Provides access to the message with ref: KEY_TAG_EXECUTION_TIME_MINUTES_DEFAULT_VALUE.
        /// </summary>
        public static string KEY_TAG_EXECUTION_TIME_MINUTES_DEFAULT_VALUE
        {
            // The default execution time comes back as translated text, not as a number. Any code
            // that needs minutes must convert the string, and the result depends on what the
            // active catalogue holds for this key.
            get { return L.Instance.__("KEY_TAG_EXECUTION_TIME_MINUTES_DEFAULT_VALUE"); }
        }
        /// <summary>
        /// Provides access to the message with ref: M_CE_LB_NONE.
        /// </summary>
        public static string KEY_TAG_PREREQUISITE_TAGS_DEFAULT_VALUE
        {
            // The "no prerequisites" default comes from M_CE_LB_NONE, a key named in another
            // scheme. Changing that catalogue entry changes this default and any other use of the
            // same key.
            get { return L.Instance.__("M_CE_LB_NONE"); }
        }
        /// <summary>
        /// Provides access to the message with ref: Yes.
        /// </summary>
        public static string KEY_TAG_YES_VALUE
        {
            // The plain keys "Yes" and "No" give the displayed text for yes/no section values.
            // Code that parses a displayed value back must compare against these properties rather
            // than English literals, or it fails under other languages.
            get { return L.Instance.__("Yes"); }
        }
        /// <summary>
        /// Provides access to the message with ref: No.
        /// </summary>
        public static string KEY_TAG_NO_VALUE
        {
            // This must be read in the same language as KEY_TAG_YES_VALUE, or a displayed yes/no
            // pair can come from two different languages.
            get { return L.Instance.__("No"); }
        }
        #endregion
    }
}
