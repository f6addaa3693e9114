/*
 * Shows two conflicting versions of one XML definition side by side and records which one the user
 * picks. The constructor keeps both nodes and writes each one's markup into its own SyncTextBox,
 * and the designer makes each box the other's Buddy. Each choice button stores the matching node
 * in SelectedNode and sets DialogResult, which ends a modal ShowDialog. The caller reads
 * SelectedNode afterwards.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public partial class SelectNode : System.Windows.Forms.Form
    {
        private const int CP_NOCLOSE_BUTTON = 0x200;

        protected override CreateParams CreateParams 
        {
            get 
            {
                CreateParams myCp = base.CreateParams;
                // Adds the constant to the base class style rather than replacing it, each time
                // the creation parameters are read.
                myCp.ClassStyle = myCp.ClassStyle | CP_NOCLOSE_BUTTON;
                return myCp;
            }
        }

        #region Constructors

        public SelectNode(XmlNode primaryNode, XmlNode secondaryNode)
        {
            InitializeComponent();

            workstationNode = primaryNode;
            projectNode = secondaryNode;

            PopulateTextBox(txtPrimaryNode, workstationNode);
            PopulateTextBox(txtSecondaryNode, projectNode);

            // Stays null until a button assigns a node, so a dialog closed any other way leaves it
            // null.
            this.SelectedNode = null;
        }

        #endregion

        #region Public Properties

        private XmlNode _workstationNode = null;
        private XmlNode workstationNode
        {
            get { return _workstationNode; }
            set { _workstationNode = value; }
        }

        private XmlNode _projectNode = null;
        private XmlNode projectNode
        {
            get { return _projectNode; }
            set { _projectNode = value; }
        }

        private XmlNode _selectedNode = null;
        public XmlNode SelectedNode
        {
            get { return _selectedNode; }
            set { _selectedNode = value; }
        }

        #endregion

        #region Events

        private void btnUseSecondaryNode_Click(object sender, EventArgs e)
        {

            this.SelectedNode = projectNode;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btnUsePrimaryNode_Click(object sender, EventArgs e)
        {

            this.SelectedNode = workstationNode;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btnUseNeither_Click(object sender, EventArgs e)
        {
            this.SelectedNode = null;
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        #endregion

        #region Private Methods

        private void PopulateTextBox(TextBox textBox, XmlNode xmlNode)
        {
            textBox.Clear();
            // Breaks lines only between adjacent tags: "<a><b/></a>" becomes three lines, while
            // text inside an element stays on its tag's line. A null node throws here.
            string formattedString = xmlNode.OuterXml.Replace("><", ">\r\n<");
            textBox.Text = formattedString;
        }

        #endregion

}
}
