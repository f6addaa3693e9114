namespace Selmetra.Calibration.Metcal.DrawLib
{
    /// <summary>
    /// The line a drawing is made on (EventDrawCreate.Line); the engine keeps the latest one and
    /// draws each DrawConstruct with it.
    /// </summary>
    public class DrawLine
    {
    }
}
