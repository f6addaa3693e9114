using System;
using System.IO;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.DrawLib;

namespace Zaltevik
{
    /// <summary>The editor's calls into the engine that the rest of McEditor does not have.</summary>
    public partial class McEditor
    {
        /// <summary>The drawing the engine shows now and the line it is drawn on (null when none).</summary>
        public static DrawConstruct CurrentDraw { get; private set; }

        public static DrawLine CurrentDrawLine { get; private set; }

        /// <summary>Shows a drawing of the running procedure on the given line.</summary>
        public static void Draw(DrawConstruct draw, DrawLine line)
        {
            CurrentDraw = draw;
            CurrentDrawLine = line;
        }

        /// <summary>
        /// Unpacks every file of a procedure package (.pkm) into the folder of procDirFile; false
        /// when the package can't be read.
        /// </summary>
        public static bool PkmUnpack(string pkmFile, string procDirFile)
        {
            try
            {
                var folder = Path.GetDirectoryName(Path.GetFullPath(procDirFile));
                using (var reader = new BinaryReader(File.OpenRead(pkmFile)))
                {
                    foreach (var file in Pkm.readAll(reader))
                    {
                        var target = Path.Combine(folder, Path.GetFileName(file.Name));
                        File.WriteAllBytes(target, file.Stream.ToArray());
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Selmetra.Calibration.Metcal.Helpers.MCLogger.Log(ex, true);
                return false;
            }
        }
    }

    public static partial class Cmd
    {
        /// <summary>True while the editor runs a procedure as a test run (not the runtime program).</summary>
        public static bool TestRunMode { get; set; }
    }
}
