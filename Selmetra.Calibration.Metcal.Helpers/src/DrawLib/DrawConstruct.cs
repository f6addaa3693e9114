namespace Selmetra.Calibration.Metcal.DrawLib
{
    /// <summary>
    /// A drawing that a prompt line carries (MessageLine.Draw). The engine fills it and draws it
    /// when the line is shown; the helpers only pass it on.
    /// </summary>
    public class DrawConstruct
    {
    }
}
