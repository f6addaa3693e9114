namespace Selmetra.Metcal.Editor.Project.Helpers
{
    /// <summary>
    /// Colour themes of the environment.
    /// </summary>
    internal enum Themes
    {
        /// <summary>
        /// Values follow declaration order, so Light is 0, Blue is 1 and Dark is 2.
        /// </summary>
        Light,
        Blue,
        Dark
    }
}
