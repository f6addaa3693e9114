using Microsoft.VisualStudio.Shell;
using System;
using System.ComponentModel.Design;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// IMenuCommandService extension method to enable breakup of lengthly methods
    /// by adding commands
    /// </summary>
    internal static class IMenuCommandServiceExt
    {
        /// <summary>
        /// Adds a menu command that invokes the given action
        /// </summary>
        public static MenuCommand AddCommand(this IMenuCommandService mcs, string menuGroupGuid, uint commandId, Action action)
        {
            // A malformed GUID string throws before anything is added. The uint id is cast to int,
            // which keeps its bits for values above int.MaxValue. The handler ignores sender and
            // args.
            MenuCommand command = new MenuCommand((sender, args) => { action(); }, new CommandID(new Guid(menuGroupGuid), (int)commandId));

            mcs.AddCommand(command);

            return command;
        } // end public static MenuCommand AddCommand(this IMenuCommandService mcs, string menuGroupGuid, uint commandId, Action action)

        /// <summary>
        /// Adds an OLE menu command that invokes the given action
        /// </summary>
        public static OleMenuCommand AddOleCommand(this OleMenuCommandService mcs, string menuGroupGuid, uint commandId, Action action)
        {
            // Same as AddCommand, but creates an OleMenuCommand so callers can attach
            // BeforeQueryStatus handlers.
            OleMenuCommand command = new OleMenuCommand((sender, args) => { action(); }, new CommandID(new Guid(menuGroupGuid), (int)commandId));

            mcs.AddCommand(command);

            return command;
        } // end public static OleMenuCommand AddOleCommand(this OleMenuCommandService mcs, string menuGroupGuid, uint commandId, Action action)
    }
}
