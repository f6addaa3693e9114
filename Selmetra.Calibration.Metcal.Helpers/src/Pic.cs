namespace Selmetra.Calibration.Metcal
{
    /// <summary>Pictures that procedures show (PIC, PICE and the prompt pictures).</summary>
    public static class Pic
    {
        /// <summary>The file extensions of picture files, with the dot.</summary>
        public static readonly string[] Extensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff", ".wmf", ".emf", ".ico" };
    }
}
