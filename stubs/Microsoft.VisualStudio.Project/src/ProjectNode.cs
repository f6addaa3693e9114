// Stand-in for MPFProj's ProjectNode: the root of a project tree over an MSBuild project file. Loading the
// file, its properties and items, and building the tree of file and folder nodes work; shell dialogs,
// source control and MSBuild builds are left out (Visual Studio is the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Project.Automation;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using MSBuild = Microsoft.Build.Evaluation;

namespace Microsoft.VisualStudio.Project
{
    public abstract class ProjectNode : HierarchyNode
    {
        public enum ImageName
        {
            OfflineWebApp = 0,
            WebReferencesFolder = 1,
            OpenReferenceFolder = 2,
            ReferenceFolder = 3,
            Reference = 4,
            SDLWebReference = 5,
            DISCOWebReference = 6,
            Folder = 7,
            OpenFolder = 8,
            ExcludedFolder = 9,
            OpenExcludedFolder = 10,
            ExcludedFile = 11,
            DependentFile = 12,
            MissingFile = 13,
            WindowsForm = 14,
            WindowsUserControl = 15,
            WindowsComponent = 16,
            XMLSchema = 17,
            XMLFile = 18,
            WebForm = 19,
            WebService = 20,
            WebUserControl = 21,
            WebCustomUserControl = 22,
            ASPPage = 23,
            GlobalApplicationClass = 24,
            WebConfig = 25,
            HTMLPage = 26,
            StyleSheet = 27,
            ScriptFile = 28,
            TextFile = 29,
            SettingsFile = 30,
            Resources = 31,
            Bitmap = 32,
            Icon = 33,
            Image = 34,
            ImageMap = 35,
            XWorld = 36,
            Audio = 37,
            Video = 38,
            CAB = 39,
            JAR = 40,
            DataEnvironment = 41,
            PreviewFile = 42,
            DanglingReference = 43,
            XSLTFile = 44,
            Cursor = 45,
            AppDesignerFolder = 46,
            Data = 47,
            Application = 48,
            DataSet = 49,
            PFX = 50,
            SNK = 51,
            File = 52,
        }

        private static readonly ImageHandler imageHandler = new ImageHandler();
        private string fileName;
        private bool isDirty;
        private OAProject automationObject;

        protected ProjectNode()
        {
            ProjectMgr = this;
            ItemIdMap = new List<HierarchyNode> { this };
            Tracker = new TrackDocumentsHelper(this);
        }

        public ProjectPackage Package { get; set; }

        public ServiceProvider Site { get; private set; }

        public MSBuild.Project BuildProject { get; private set; }

        public List<HierarchyNode> ItemIdMap { get; }

        public ImageHandler ImageHandler => imageHandler;

        public TrackDocumentsHelper Tracker { get; }

        public TokenProcessor FileTemplateProcessor { get; } = new TokenProcessor();

        public bool CanProjectDeleteItems { get; set; }

        public virtual bool CanFileNodesHaveChilds => false;

        public virtual Guid ProjectGuid => Guid.Empty;

        public virtual string ProjectType => string.Empty;

        public Guid ProjectIDGuid
        {
            get => Guid.TryParse(GetProjectProperty("ProjectGuid"), out var guid) ? guid : Guid.Empty;
            set => SetProjectProperty("ProjectGuid", value.ToString("B").ToUpperInvariant());
        }

        public string ProjectFile => Path.GetFileName(fileName);

        /// <summary>The folder of the project file.</summary>
        public string ProjectFolder => Path.GetDirectoryName(fileName);

        public string OutputBaseRelativePath { get; set; } = "bin";

        public Url BaseURI => new Url(Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar);

        public override string Url => fileName;

        public override string Caption => Path.GetFileNameWithoutExtension(fileName);

        public bool IsProjectFileDirty => isDirty;

        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider site)
        {
            Site = site == null ? null : new ServiceProvider(site);
            return VSConstants.S_OK;
        }

        /// <summary>Reads the project file and builds the tree of its folders and files.</summary>
        public virtual void Load(string projectFile)
        {
            fileName = Path.GetFullPath(projectFile);
            BuildProject = new MSBuild.Project(fileName, null, null, new MSBuild.ProjectCollection());
            var outputPath = BuildProject.GetPropertyValue("OutputPath");
            if (!string.IsNullOrEmpty(outputPath))
            {
                OutputBaseRelativePath = outputPath;
            }

            ProcessFolders();
            ProcessFiles();
        }

        public override object GetAutomationObject() => automationObject ?? (automationObject = new OAProject(this));

        public override string GetMkDocument() => fileName;

        public override int Close() => base.Close();

        public virtual string GetProjectProperty(string propertyName) => GetProjectProperty(propertyName, true);

        /// <summary>The property's value (evaluated or as written); null when the project has no such property.</summary>
        public virtual string GetProjectProperty(string propertyName, bool resetCache)
        {
            // resetCache is ignored in this stub and the value always comes from BuildProject's
            // current evaluation; MPFProj creates a new project instance to read from when
            // resetCache is true.
            var property = BuildProject?.GetProperty(propertyName);
            return property?.EvaluatedValue;
        }

        /// <summary>Sets a global property of the project file; the project becomes dirty when the value changes.</summary>
        public virtual void SetProjectProperty(string propertyName, string propertyValue)
        {
            var oldValue = GetProjectProperty(propertyName);
            if (string.Equals(oldValue, propertyValue, StringComparison.Ordinal))
            {
                return;
            }

            BuildProject.SetProperty(propertyName, propertyValue ?? string.Empty);
            SetProjectFileDirty(true);
        }

        public void SetProjectFileDirty(bool value) => isDirty = value;

        /// <summary>
        /// Always allows the edit here; MPFProj asks the shell's query-edit service, which can
        /// check the file out of source control or refuse.
        /// </summary>
        public bool QueryEditProjectFile(bool suppressUI) => true;

        public virtual void AddFileFromTemplate(string source, string target) => File.Copy(source, target, true);

        /// <summary>
        /// Null here, so no References node is made; MPFProj creates a ReferenceContainerNode by
        /// default.
        /// </summary>
        protected virtual ReferenceContainerNode CreateReferenceContainerNode() => null;

        /// <summary>
        /// Not implemented in this stub; MPFProj shows the Add Reference dialog.
        /// </summary>
        public virtual int AddProjectReference() => VSConstants.E_NOTIMPL;

        protected virtual ConfigProvider CreateConfigProvider() => new ConfigProvider(this);

        protected virtual Guid[] GetConfigurationIndependentPropertyPages() => new Guid[0];

        protected virtual Guid[] GetPriorityProjectDesignerPages() => new Guid[0];

        /// <summary>Builds in Visual Studio only; here the build reports success without running MSBuild.</summary>
        public virtual MSBuildResult Build(uint vsopts, string config, IVsOutputWindowPane output, string target) => MSBuildResult.Successful;

        /// <summary>
        /// Runs the build synchronously and calls the callback at once on the calling thread;
        /// MPFProj builds asynchronously and calls back on the UI thread when the build ends.
        /// </summary>
        internal virtual void BuildAsync(uint vsopts, string config, IVsOutputWindowPane output, string target, Action<MSBuildResult, string> uiThreadCallback)
            => uiThreadCallback(Build(vsopts, config, output, target), target);

        protected virtual int CleanProject() => VSConstants.S_OK;

        protected internal virtual bool IsCurrentStateASuppressCommandsMode() => false;

        protected internal virtual void ProcessFolders()
        {
            foreach (var folder in BuildProject.GetItems("Folder"))
            {
                CreateFolderNodes(folder.EvaluatedInclude);
            }
        }

        protected internal virtual void ProcessFiles()
        {
            foreach (var item in BuildProject.Items.ToList())
            {
                if (FilterItemTypeToBeAddedToHierarchy(item.ItemType) || !IsItemTypeFileType(item.ItemType))
                {
                    continue;
                }

                var parent = GetItemParent(item.EvaluatedInclude);
                parent.AddChild(CreateFileNode(new ProjectElement(this, item, false)));
            }
        }

        protected virtual bool FilterItemTypeToBeAddedToHierarchy(string itemType)
            => itemType == "Reference" || itemType == "ProjectReference" || itemType == "Folder";

        protected virtual bool IsItemTypeFileType(string type)
            => type == "Compile" || type == "Content" || type == "None" || type == "EmbeddedResource";

        public virtual FileNode CreateFileNode(ProjectElement item) => new FileNode(this, item);

        protected virtual ProjectElement AddFileToMsBuild(string file) => CreateMsBuildFileItem(GetRelativeInclude(file), "Content");

        protected ProjectElement CreateMsBuildFileItem(string file, string itemType)
        {
            SetProjectFileDirty(true);
            return new ProjectElement(this, file, itemType);
        }

        /// <summary>The folder node for a project-relative path, made (with its parents) when missing.</summary>
        public virtual HierarchyNode CreateFolderNodes(string path)
        {
            HierarchyNode parent = this;
            var sofar = string.Empty;
            foreach (var part in path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                sofar = sofar.Length == 0 ? part : sofar + "\\" + part;
                var existing = parent.FindChild(Path.Combine(Path.GetDirectoryName(fileName), sofar));
                if (existing == null)
                {
                    var element = new ProjectElement(this, BuildProject.AddItem("Folder", sofar + "\\")[0], true);
                    existing = new FolderNode(this, sofar + "\\", element);
                    parent.AddChild(existing);
                }

                parent = existing;
            }

            return parent;
        }

        public HierarchyNode NodeFromItemId(uint itemId) => ItemIdMap.FirstOrDefault(n => n.ID == itemId);

        /// <summary>
        /// Always fails here; MPFProj runs the add-item wizard through the shell.
        /// </summary>
        protected virtual VSADDRESULT RunWizard(HierarchyNode parentNode, string itemName, string wizardToRun, IntPtr dlgOwner)
            => VSADDRESULT.ADDRESULT_Failure;

        protected internal virtual VSQUERYADDFILEFLAGS[] GetQueryAddFileFlags(string[] files)
            => files.Select(f => VSQUERYADDFILEFLAGS.VSQUERYADDFILEFLAGS_NoFlags).ToArray();

        protected virtual string GetBaseDirectoryForAddingFiles(HierarchyNode nodeToAddFile)
            => nodeToAddFile is ProjectNode ? Path.GetDirectoryName(fileName) : nodeToAddFile.Url;

        protected virtual int CanOverwriteExistingItem(string originalFileName, string computedNewFileName)
            => VSConstants.S_OK;

        protected virtual void OverwriteExistingItem(HierarchyNode existingNode)
        {
        }

        protected virtual void AddNewFileNodeToHierarchy(HierarchyNode parentNode, string fileName)
        {
            parentNode.AddChild(CreateFileNode(AddFileToMsBuild(fileName)));
        }

        /// <summary>
        /// Not implemented in this stub, so nothing can be added through the shell's Add Item path;
        /// MPFProj adds, copies or links the given files into the project.
        /// </summary>
        public virtual int AddItemWithSpecific(uint itemIdLoc, VSADDITEMOPERATION op, string itemName, uint filesToOpen, string[] files, IntPtr dlgOwner, uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, VSADDRESULT[] result)
            => VSConstants.E_NOTIMPL;

        /// <summary>Opening documents needs the shell's editors; there are none here.</summary>
        public virtual int OpenItem(uint itemId, ref Guid logicalView, IntPtr punkDocDataExisting, out IVsWindowFrame frame)
        {
            frame = null;
            return VSConstants.E_NOTIMPL;
        }

        public virtual int OpenItemWithSpecific(uint itemId, uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, IntPtr docDataExisting, out IVsWindowFrame frame)
        {
            frame = null;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>No Solution Explorer selection exists outside the shell.</summary>
        protected internal IList<HierarchyNode> GetSelectedNodes() => new List<HierarchyNode>();

        internal string GetRelativeInclude(string file)
        {
            if (!Path.IsPathRooted(file))
            {
                return file;
            }

            var baseUri = new Uri(Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar);
            return Uri.UnescapeDataString(baseUri.MakeRelativeUri(new Uri(file)).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        private HierarchyNode GetItemParent(string include)
        {
            var folder = Path.GetDirectoryName(include);
            return string.IsNullOrEmpty(folder) ? this : CreateFolderNodes(folder);
        }

        protected override void Dispose(bool disposing)
        {
            BuildProject?.ProjectCollection.UnloadAllProjects();
            base.Dispose(disposing);
        }
    }

    public abstract class ReferenceContainerNode : HierarchyNode
    {
        protected ReferenceContainerNode(ProjectNode root) : base(root, null)
        {
        }
    }

    /// <summary>Asks the shell's document trackers before files are added; with none attached every add is allowed.</summary>
    public class TrackDocumentsHelper
    {
        private readonly ProjectNode project;

        public TrackDocumentsHelper(ProjectNode project)
        {
            this.project = project;
        }

        public bool CanAddItems(string[] files, VSQUERYADDFILEFLAGS[] flags) => true;
    }

    /// <summary>A path as MPFProj keeps it: the absolute form of a file or folder location.</summary>
    public class Url
    {
        public Url(string path)
        {
            AbsoluteUrl = path;
        }

        public string AbsoluteUrl { get; }
    }
}
