/*
 * Extension helpers that read a hierarchy node's item metadata as booleans.
 */
using Microsoft.VisualStudio.Project;

namespace Selmetra.Metcal.Editor.Project {
    internal static class NodeExt {
        internal static bool GetMetadataBool(this HierarchyNode node, string name) {
            var value = node.ItemNode.GetMetadata(name);
            if (value == null)
                return false;
            // TryParse accepts only "true" or "false" in any case. Values like "1" or "yes", or an
            // empty string, leave result false.
            bool.TryParse(value, out var result);
            return result;
        }

        internal static bool IsExcluded(this HierarchyNode node) {
            return node.GetMetadataBool("ExcludeFromPackage");
        }
    }
}
