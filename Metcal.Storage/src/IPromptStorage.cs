namespace Metcal.Storage
{
    /// <summary>A storage that keeps the pre/post-calibration prompts (forms).</summary>
    public interface IPromptStorage
    {
        /// <summary>Lets the user pick a prompt of the given type; returns its name, or "" when none.</summary>
        string FindPrompt(string promptType);
    }
}
