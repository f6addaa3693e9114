// Stand-in for MPFProj's ProjectElement: one item of the MSBuild project file behind a hierarchy node.
using System;
using MSBuild = Microsoft.Build.Evaluation;

namespace Microsoft.VisualStudio.Project
{
    public class ProjectElement
    {
        private readonly ProjectNode itemProject;

        public ProjectElement(ProjectNode project, MSBuild.ProjectItem existingItem, bool virtualFolder)
        {
            itemProject = project ?? throw new ArgumentNullException(nameof(project));
            Item = existingItem ?? throw new ArgumentNullException(nameof(existingItem));
            IsVirtual = virtualFolder;
        }

        public ProjectElement(ProjectNode project, string itemPath, string itemType)
        {
            itemProject = project ?? throw new ArgumentNullException(nameof(project));
            Item = project.BuildProject.AddItem(itemType, itemPath)[0];
        }

        public MSBuild.ProjectItem Item { get; private set; }

        public bool IsVirtual { get; private set; }

        public string ItemName
        {
            get => Item.ItemType;
            set => Item.ItemType = value;
        }

        /// <summary>The evaluated value of the item's metadata; null when the item has no such metadata.</summary>
        public string GetMetadata(string attributeName)
        {
            if (string.Equals(attributeName, "Include", StringComparison.OrdinalIgnoreCase))
            {
                return Item.EvaluatedInclude;
            }

            var metadata = Item.GetMetadata(attributeName);
            return metadata?.EvaluatedValue;
        }

        /// <summary>Sets the metadata; a null or empty value removes it. The project becomes dirty.</summary>
        public void SetMetadata(string attributeName, string attributeValue)
        {
            if (string.IsNullOrEmpty(attributeValue))
            {
                Item.RemoveMetadata(attributeName);
            }
            else
            {
                Item.SetMetadataValue(attributeName, attributeValue);
            }

            itemProject.SetProjectFileDirty(true);
        }

        public void RemoveFromProjectFile()
        {
            itemProject.BuildProject.RemoveItem(Item);
            itemProject.SetProjectFileDirty(true);
        }
    }
}
