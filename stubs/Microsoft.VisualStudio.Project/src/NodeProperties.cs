// Stand-in for MPFProj's node property objects shown in the Properties window, and its localized
// attribute helpers (SR, SRCategory, LocDisplayName, SRDescription).
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Project
{
    [ComVisible(true)]
    public class NodeProperties
    {
        public NodeProperties(HierarchyNode node)
        {
            Node = node ?? throw new ArgumentNullException(nameof(node));
        }

        [Browsable(false)]
        public HierarchyNode Node { get; }
    }

    [ComVisible(true)]
    public class FileNodeProperties : NodeProperties
    {
        public FileNodeProperties(HierarchyNode node) : base(node)
        {
        }

        /// <summary>
        /// Read-only in this stub; in MPFProj setting it renames the file.
        /// </summary>
        public string FileName => Node.Caption;

        public string FullPath => Node.Url;

        public virtual string BuildAction
        {
            get => Node.ItemNode.ItemName;
            set => Node.ItemNode.ItemName = value;
        }
    }

    [ComVisible(true)]
    public class SingleFileGeneratorNodeProperties : FileNodeProperties
    {
        public SingleFileGeneratorNodeProperties(HierarchyNode node) : base(node)
        {
        }

        public virtual string CustomTool
        {
            get => Node.ItemNode.GetMetadata("Generator");
            set => Node.ItemNode.SetMetadata("Generator", value);
        }
    }

    [ComVisible(true)]
    public class FolderNodeProperties : NodeProperties
    {
        public FolderNodeProperties(HierarchyNode node) : base(node)
        {
        }

        /// <summary>
        /// Read-only here, while MPFProj's setter renames the folder.
        /// </summary>
        public string FolderName => Path.GetFileName(Node.Url.TrimEnd('\\', '/'));
    }

    /// <summary>The framework's string names; the names stand for themselves where no text is held.</summary>
    internal sealed class SR
    {
        internal const string Advanced = "Advanced";
        internal const string FileAlreadyExists = "FileAlreadyExists";
        internal const string RenameFolder = "RenameFolder";

        private static readonly System.Collections.Generic.Dictionary<string, string> texts = new System.Collections.Generic.Dictionary<string, string>
        {
            { Advanced, "Advanced" },
            { FileAlreadyExists, "A file with name '{0}' already exists. Do you want to replace it?" },
            { RenameFolder, "Error renaming folder: {0}" },
        };

        public static string GetString(string name, CultureInfo culture) => texts.TryGetValue(name, out var text) ? text : name;
    }

    [AttributeUsage(AttributeTargets.All)]
    internal sealed class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category) : base(category)
        {
        }

        protected override string GetLocalizedString(string value) => SR.GetString(value, CultureInfo.CurrentUICulture);
    }
}
