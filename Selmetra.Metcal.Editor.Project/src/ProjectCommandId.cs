namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>The editor commands of the METCAL command set that the text view handles (values as in McCommands).</summary>
    internal enum ProjectCommandId : uint
    {
        cmdidSingleLineCompile = McCommands.cmdidSingleLineCompile,
        cmdidFullCompile = McCommands.cmdidFullCompile,
        cmdidFscHelp = McCommands.cmdidFscHelp,
        cmdidProcedureContConditional = McCommands.cmdidContinueLine,
    }
}
