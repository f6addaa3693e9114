// Stand-in for MPFProj's small helpers: command status flags, menu ids, build results, image list,
// path and file helpers.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("Selmetra.Metcal.Editor.Project")]

namespace Microsoft.VisualStudio.Project
{
    [Flags]
    public enum QueryStatusResult
    {
        NOTSUPPORTED = 0,
        SUPPORTED = 1,
        ENABLED = 2,
        LATCHED = 4,
        NINCHED = 8,
        INVISIBLE = 16,
    }

    public enum MSBuildResult
    {
        Failed,
        Successful,
    }

    /// <summary>Menu command groups; the editor refers to it as Microsoft.VisualStudio.Project.VsMenus.</summary>
    public static class VsMenus
    {
        public static readonly Guid guidStandardCommandSet97 = new Guid("5efc7975-14bc-11cf-9b2b-00aa00573819");
        public static readonly Guid guidStandardCommandSet2K = new Guid("1496A755-94DE-11D0-8C3F-00C04FC2AAE2");
        public const int IDM_VS_CTXT_NOCOMMANDS = 0x041A;
    }

    /// <summary>The node images: a shared image list that project types add their own images to.</summary>
    public class ImageHandler
    {
        public ImageList ImageList { get; } = new ImageList();

        public void AddImage(Image image) => ImageList.Images.Add(image);

        /// <summary>The icon handle of the image at that index; 0 when there is no such image.</summary>
        public IntPtr GetIconHandle(int index)
        {
            if (index < 0 || index >= ImageList.Images.Count)
            {
                return IntPtr.Zero;
            }

            return ((Bitmap)ImageList.Images[index]).GetHicon();
        }
    }

    public static class Utilities
    {
        /// <summary>An image list of 16x16 images cut from a bitmap strip; empty when there is no stream.</summary>
        public static ImageList GetImageList(Stream imageStream)
        {
            var list = new ImageList { ImageSize = new Size(16, 16) };
            if (imageStream == null)
            {
                return list;
            }

            var strip = new Bitmap(imageStream);
            list.TransparentColor = Color.Magenta;
            list.Images.AddStrip(strip);
            return list;
        }

        /// <summary>Copies the file a file URL names to the local path.</summary>
        public static void CopyUrlToLocal(Uri uri, string local)
        {
            if (!uri.IsFile)
            {
                throw new NotSupportedException(uri.ToString());
            }

            File.Copy(uri.LocalPath, local, true);
        }
    }

    internal static class NativeMethods
    {
        public const int IDOK = 1;
        public const int IDCANCEL = 2;
        public const int IDYES = 6;
        public const int IDNO = 7;

        /// <summary>True when both name the same file, whatever their case or relative form.</summary>
        public static bool IsSamePath(string file1, string file2)
        {
            if (string.IsNullOrEmpty(file1) || string.IsNullOrEmpty(file2))
            {
                return false;
            }

            return string.Equals(Path.GetFullPath(file1), Path.GetFullPath(file2), StringComparison.OrdinalIgnoreCase);
        }
    }
}
