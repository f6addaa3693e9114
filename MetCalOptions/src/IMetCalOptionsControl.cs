namespace MetCalOptions
{
    /// <summary>
    /// An options page of the options dialog: it edits MetcalConfigurationManager's settings
    /// directly; the dialog validates every page before saving and lets each restore itself after
    /// the changes are discarded.
    /// </summary>
    public interface IMetCalOptionsControl
    {
        /// <summary>Whether the page may be edited (security).</summary>
        bool IsEnabled { set; }

        /// <summary>Whether the page was created as enabled.</summary>
        bool ControlEnabled { get; }

        /// <summary>The messages of the last failed validation.</summary>
        string ErrorMessage { get; }

        bool DoValidation();

        void DoRestoreAfterDiscard();
    }
}
