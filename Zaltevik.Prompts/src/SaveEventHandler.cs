namespace Zaltevik.Prompts
{
    // Save notice a prompt window raises; each field editor (TextFieldUI, ComboFieldUI) adds
    // its handler to it and copies its edited value back into its field when it is raised.
    public delegate void SaveEventHandler();
}
