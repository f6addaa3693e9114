/*
 * Property-grid objects for project file nodes that store boolean flags as item metadata on the
 * node. Each getter reads the metadata text and parses it, and missing or unparsable text reads as
 * false. Each setter writes only when the value changes. The Misc class exposes only
 * ExcludeFromPackage. The other class adds MainProcedure and SectionedProcedure, and setting
 * SectionedProcedure to true writes False to the same key on every other McFileNode in the
 * project.
 */
using System;
using Microsoft.VisualStudio.Project;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Selmetra.Metcal.Editor.Project
{
    [CLSCompliantAttribute(false), ComVisible(true)]
    public class MetcalSingleFileGeneratorMiscNodeProperties : SingleFileGeneratorNodeProperties
    {
        /// <summary>
        /// The display-name and description attributes receive MetcalSR key constants rather than
        /// display text.
        /// </summary>
        [SRCategory(SR.Advanced)]
        [MetcalLocDisplayNameAttribute(MetcalSR.ExcludeFromPackage)]
        [MetcalSRDescriptionAttribute(MetcalSR.ExcludeFromPackageDescription)]
        public virtual bool ExcludeFromPackage
        {
            get
            {
                // A null result reads as false here, the same as an unparsable value below.
                string val = this.Node.ItemNode.GetMetadata("ExcludeFromPackage");
                if (val != null)
                {
                    bool res = false;

                    // TryParse accepts "True" or "false" in any letter case; any other text such
                    // as "yes" or "1" leaves res false.
                    bool.TryParse(val, out res);
                    return res;
                }
                return false;
            }
            set
            {
                // Comparing with the current parsed value avoids rewriting metadata that already
                // holds the same boolean.
                if (this.ExcludeFromPackage != value)
                {
                    // bool.ToString writes "True" or "False", which the getter's TryParse reads
                    // back.
                    this.Node.ItemNode.SetMetadata("ExcludeFromPackage", value.ToString());
                }
            }
        }

        public MetcalSingleFileGeneratorMiscNodeProperties(HierarchyNode node)
            : base(node)
        {
        }
    }

    [CLSCompliantAttribute(false), ComVisible(true)]
    public class MetcalSingleFileGeneratorNodeProperties : SingleFileGeneratorNodeProperties
    {
        [SRCategory(SR.Advanced)]
        [MetcalLocDisplayNameAttribute(MetcalSR.ExcludeFromPackage)]
        [MetcalSRDescriptionAttribute(MetcalSR.ExcludeFromPackageDescription)]
        public virtual bool ExcludeFromPackage
        {
            get
            {
                string val = this.Node.ItemNode.GetMetadata("ExcludeFromPackage");
                if (val != null)
                {
                    bool res = false;

                    bool.TryParse(val, out res);
                    return res;
                }
                return false;
            }
            set
            {
                if (this.ExcludeFromPackage != value)
                {
                    this.Node.ItemNode.SetMetadata("ExcludeFromPackage", value.ToString());
                }
            }
        }


        /// <summary>
        /// The string literals here match the MetcalSR.MainProcedure and MainProcedureDescription
        /// constants.
        /// </summary>
        [SRCategory(SR.Advanced)]
        [MetcalLocDisplayNameAttribute("MainProcedure")]
        [MetcalSRDescriptionAttribute("MainProcedureDescription")]
        public virtual bool MainProcedure
        {
            get
            {
                string val = this.Node.ItemNode.GetMetadata("MainProcedure");
                if (val != null)
                {
                    bool res = false;

                    bool.TryParse(val, out res);
                    return res;
                }
                return false;
            }
            set
            {
                if (this.MainProcedure != value)
                {
                    this.Node.ItemNode.SetMetadata("MainProcedure", value.ToString());
                }
            }
        }


        /// <summary>
        /// Both the display-name and the description attribute receive the key
        /// "SectionedProcedure".
        /// </summary>
        [SRCategory(SR.Advanced)]
        [MetcalLocDisplayNameAttribute("SectionedProcedure")]
        [MetcalSRDescriptionAttribute("SectionedProcedure")]
        public virtual bool SectionedProcedure
        {
            get
            {
                string val = this.Node.ItemNode.GetMetadata("SectionedProcedure");
                if (val != null)
                {
                    bool res = false;

                    bool.TryParse(val, out res);
                    return res;
                }
                return false;
            }
            set
            {
                if (this.SectionedProcedure != value)
                {
                    // The metadata is written to this node first; the loop below then changes only
                    // the other file nodes.
                    this.Node.ItemNode.SetMetadata("SectionedProcedure", value.ToString());

                    // only 1 mc file can be a sectioned procedure
                    // set all
                    foreach (object sibling in this.Node.ProjectMgr.ItemIdMap)
                    {
                        // ItemIdMap holds every node in the project, so the type test limits the
                        // change to .mc file nodes.
                        if (sibling is McFileNode)
                        {
                            McFileNode node = sibling as McFileNode;
                            if (node != this.Node)
                            {
                                // Clearing the flag leaves the other nodes alone. Setting it on A,
                                // where B and C also exist, writes False on both B and C through
                                // SetMetadata directly, so their setters and this loop do not run
                                // again.
                                if (value == true)
                                {
                                    node.ItemNode.SetMetadata("SectionedProcedure", false.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        public MetcalSingleFileGeneratorNodeProperties(HierarchyNode node)
            : base(node)
        {
        }
    }
}
