namespace Selmetra.Calibration.ProcedureSelector
{
    partial class FormProcedureOpen
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProcedureOpen));
            this.imageListListView = new System.Windows.Forms.ImageList(this.components);
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainerFilterAndGrid = new System.Windows.Forms.SplitContainer();
            this.checkBoxValidate = new System.Windows.Forms.CheckBox();
            this.panelReload = new System.Windows.Forms.Panel();
            this.textBoxChanges = new System.Windows.Forms.TextBox();
            this.buttonReload = new System.Windows.Forms.Button();
            this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
            this.checkBoxHidden = new System.Windows.Forms.CheckBox();
            this.buttonUnhide = new System.Windows.Forms.Button();
            this.buttonHide = new System.Windows.Forms.Button();
            this.labelFilterRecords = new System.Windows.Forms.Label();
            this.buttonProcDir = new System.Windows.Forms.Button();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.labelResults = new System.Windows.Forms.Label();
            this.buttonFind = new System.Windows.Forms.Button();
            this.textBoxDate = new System.Windows.Forms.TextBox();
            this.textBoxRevision = new System.Windows.Forms.TextBox();
            this.textBoxAuthor = new System.Windows.Forms.TextBox();
            this.textBoxReference = new System.Windows.Forms.TextBox();
            this.textBoxInstrumentLine = new System.Windows.Forms.TextBox();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelRevision = new System.Windows.Forms.Label();
            this.labelAuthor = new System.Windows.Forms.Label();
            this.labelReference = new System.Windows.Forms.Label();
            this.labelInstrumentLine = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.toolTipButtons = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.fileSystemWatcherMetCalIni = new System.IO.FileSystemWatcher();
            this.fileSystemWatcherProcDir = new System.IO.FileSystemWatcher();
            this.errorProviderProcDirChanged = new System.Windows.Forms.ErrorProvider(this.components);
            this.buttonCancelLoading = new System.Windows.Forms.Button();
            this.statusStripMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFilterAndGrid)).BeginInit();
            this.splitContainerFilterAndGrid.Panel1.SuspendLayout();
            this.splitContainerFilterAndGrid.Panel2.SuspendLayout();
            this.splitContainerFilterAndGrid.SuspendLayout();
            this.panelReload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcherMetCalIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcherProcDir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderProcDirChanged)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListListView
            // 
            this.imageListListView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListListView.ImageStream")));
            this.imageListListView.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListListView.Images.SetKeyName(0, "StateDefault.ICO");
            this.imageListListView.Images.SetKeyName(1, "StateHidden.ICO");
            this.imageListListView.Images.SetKeyName(2, "StateU.ico");
            this.imageListListView.Images.SetKeyName(3, "delete_16x.ico");
            this.imageListListView.Images.SetKeyName(4, "SelmetraCalibration.ico");
            this.imageListListView.Images.SetKeyName(5, "repair.ico");
            this.imageListListView.Images.SetKeyName(6, "NonExecutable.ico");
            this.imageListListView.Images.SetKeyName(7, "Stop.ico");
            // 
            // statusStripMain
            // 
            this.statusStripMain.AutoSize = false;
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1});
            this.statusStripMain.Location = new System.Drawing.Point(0, 601);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.statusStripMain.Size = new System.Drawing.Size(987, 18);
            this.statusStripMain.TabIndex = 1;
            this.statusStripMain.Text = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(75, 12);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoToolTip = true;
            this.toolStripStatusLabel1.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel1.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 13);
            // 
            // splitContainerFilterAndGrid
            // 
            this.splitContainerFilterAndGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFilterAndGrid.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerFilterAndGrid.Location = new System.Drawing.Point(0, 0);
            this.splitContainerFilterAndGrid.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainerFilterAndGrid.Name = "splitContainerFilterAndGrid";
            this.splitContainerFilterAndGrid.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerFilterAndGrid.Panel1
            // 
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.checkBoxValidate);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.panelReload);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.checkBoxHidden);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.buttonUnhide);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.buttonHide);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.labelFilterRecords);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.buttonProcDir);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.buttonSelect);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.buttonReset);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.labelResults);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.buttonFind);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.textBoxDate);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.textBoxRevision);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.textBoxAuthor);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.textBoxReference);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.textBoxInstrumentLine);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.labelDate);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.labelRevision);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.labelAuthor);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.labelReference);
            this.splitContainerFilterAndGrid.Panel1.Controls.Add(this.labelInstrumentLine);
            // 
            // splitContainerFilterAndGrid.Panel2
            // 
            this.splitContainerFilterAndGrid.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainerFilterAndGrid.Size = new System.Drawing.Size(987, 601);
            this.splitContainerFilterAndGrid.SplitterDistance = 188;
            this.splitContainerFilterAndGrid.SplitterWidth = 3;
            this.splitContainerFilterAndGrid.TabIndex = 0;
            this.splitContainerFilterAndGrid.TabStop = false;
            // 
            // checkBoxValidate
            // 
            this.checkBoxValidate.AutoSize = true;
            this.checkBoxValidate.Location = new System.Drawing.Point(19, 164);
            this.checkBoxValidate.Name = "checkBoxValidate";
            this.checkBoxValidate.Size = new System.Drawing.Size(163, 17);
            this.checkBoxValidate.TabIndex = 13;
            this.checkBoxValidate.Text = "Validate Procedures on Load";
            this.checkBoxValidate.UseVisualStyleBackColor = true;
            this.checkBoxValidate.CheckedChanged += new System.EventHandler(this.checkBoxValidate_CheckedChanged);
            // 
            // panelReload
            // 
            this.panelReload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelReload.Controls.Add(this.textBoxChanges);
            this.panelReload.Controls.Add(this.buttonReload);
            this.errorProviderProcDirChanged.SetIconAlignment(this.panelReload, System.Windows.Forms.ErrorIconAlignment.BottomLeft);
            this.panelReload.Location = new System.Drawing.Point(336, 57);
            this.panelReload.Name = "panelReload";
            this.panelReload.Size = new System.Drawing.Size(639, 60);
            this.panelReload.TabIndex = 14;
            this.panelReload.Visible = false;
            // 
            // textBoxChanges
            // 
            this.textBoxChanges.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxChanges.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxChanges.Location = new System.Drawing.Point(84, 0);
            this.textBoxChanges.Multiline = true;
            this.textBoxChanges.Name = "textBoxChanges";
            this.textBoxChanges.ReadOnly = true;
            this.textBoxChanges.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxChanges.Size = new System.Drawing.Size(555, 60);
            this.textBoxChanges.TabIndex = 1;
            // 
            // buttonReload
            // 
            this.buttonReload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.errorProviderProcDirChanged.SetIconAlignment(this.buttonReload, System.Windows.Forms.ErrorIconAlignment.BottomLeft);
            this.buttonReload.ImageIndex = 6;
            this.buttonReload.ImageList = this.imageListButtons;
            this.buttonReload.Location = new System.Drawing.Point(20, 0);
            this.buttonReload.Margin = new System.Windows.Forms.Padding(2);
            this.buttonReload.Name = "buttonReload";
            this.buttonReload.Size = new System.Drawing.Size(60, 60);
            this.buttonReload.TabIndex = 0;
            this.buttonReload.Text = "Reload";
            this.buttonReload.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonReload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonReload.UseVisualStyleBackColor = true;
            this.buttonReload.Click += new System.EventHandler(this.buttonReload_Click);
            // 
            // imageListButtons
            // 
            this.imageListButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtons.ImageStream")));
            this.imageListButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListButtons.Images.SetKeyName(0, "findNew.ico");
            this.imageListButtons.Images.SetKeyName(1, "resetNew.ico");
            this.imageListButtons.Images.SetKeyName(2, "okNew.ico");
            this.imageListButtons.Images.SetKeyName(3, "Change.ico");
            this.imageListButtons.Images.SetKeyName(4, "hide.ico");
            this.imageListButtons.Images.SetKeyName(5, "unhide.ico");
            this.imageListButtons.Images.SetKeyName(6, "Reload.ico");
            // 
            // checkBoxHidden
            // 
            this.checkBoxHidden.AutoSize = true;
            this.checkBoxHidden.Location = new System.Drawing.Point(19, 141);
            this.checkBoxHidden.Name = "checkBoxHidden";
            this.checkBoxHidden.Size = new System.Drawing.Size(158, 17);
            this.checkBoxHidden.TabIndex = 12;
            this.checkBoxHidden.Text = "Exclude Hidden Procedures";
            this.checkBoxHidden.UseVisualStyleBackColor = true;
            // 
            // buttonUnhide
            // 
            this.buttonUnhide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonUnhide.ImageIndex = 5;
            this.buttonUnhide.ImageList = this.imageListButtons;
            this.buttonUnhide.Location = new System.Drawing.Point(676, 121);
            this.buttonUnhide.Margin = new System.Windows.Forms.Padding(2);
            this.buttonUnhide.Name = "buttonUnhide";
            this.buttonUnhide.Size = new System.Drawing.Size(60, 60);
            this.buttonUnhide.TabIndex = 20;
            this.buttonUnhide.Text = "Unhide";
            this.buttonUnhide.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonUnhide.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonUnhide.UseVisualStyleBackColor = true;
            this.buttonUnhide.Click += new System.EventHandler(this.buttonUnhide_Click);
            // 
            // buttonHide
            // 
            this.buttonHide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonHide.ImageIndex = 4;
            this.buttonHide.ImageList = this.imageListButtons;
            this.buttonHide.Location = new System.Drawing.Point(612, 121);
            this.buttonHide.Margin = new System.Windows.Forms.Padding(2);
            this.buttonHide.Name = "buttonHide";
            this.buttonHide.Size = new System.Drawing.Size(60, 60);
            this.buttonHide.TabIndex = 19;
            this.buttonHide.Text = "Hide";
            this.buttonHide.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonHide.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonHide.UseVisualStyleBackColor = true;
            this.buttonHide.Click += new System.EventHandler(this.buttonHide_Click);
            // 
            // labelFilterRecords
            // 
            this.labelFilterRecords.AutoSize = true;
            this.labelFilterRecords.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFilterRecords.Location = new System.Drawing.Point(16, 15);
            this.labelFilterRecords.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelFilterRecords.Name = "labelFilterRecords";
            this.labelFilterRecords.Size = new System.Drawing.Size(86, 13);
            this.labelFilterRecords.TabIndex = 0;
            this.labelFilterRecords.Text = "Filter Records";
            // 
            // buttonProcDir
            // 
            this.buttonProcDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonProcDir.ImageIndex = 3;
            this.buttonProcDir.ImageList = this.imageListButtons;
            this.buttonProcDir.Location = new System.Drawing.Point(548, 121);
            this.buttonProcDir.Margin = new System.Windows.Forms.Padding(2);
            this.buttonProcDir.Name = "buttonProcDir";
            this.buttonProcDir.Size = new System.Drawing.Size(60, 60);
            this.buttonProcDir.TabIndex = 18;
            this.buttonProcDir.Text = "proc.dir";
            this.buttonProcDir.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonProcDir.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonProcDir.UseVisualStyleBackColor = true;
            this.buttonProcDir.Click += new System.EventHandler(this.buttonProcDir_Click);
            // 
            // buttonSelect
            // 
            this.buttonSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSelect.ImageIndex = 2;
            this.buttonSelect.ImageList = this.imageListButtons;
            this.buttonSelect.Location = new System.Drawing.Point(484, 121);
            this.buttonSelect.Margin = new System.Windows.Forms.Padding(2);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(60, 60);
            this.buttonSelect.TabIndex = 17;
            this.buttonSelect.Text = "Select";
            this.buttonSelect.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonSelect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonReset.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonReset.ImageIndex = 1;
            this.buttonReset.ImageList = this.imageListButtons;
            this.buttonReset.Location = new System.Drawing.Point(420, 121);
            this.buttonReset.Margin = new System.Windows.Forms.Padding(2);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(60, 60);
            this.buttonReset.TabIndex = 16;
            this.buttonReset.Text = "Reset Filter";
            this.buttonReset.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonReset.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // labelResults
            // 
            this.labelResults.AutoSize = true;
            this.labelResults.ForeColor = System.Drawing.Color.RoyalBlue;
            this.labelResults.Location = new System.Drawing.Point(116, 15);
            this.labelResults.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelResults.Name = "labelResults";
            this.labelResults.Size = new System.Drawing.Size(30, 13);
            this.labelResults.TabIndex = 11;
            this.labelResults.Text = "0 / 0";
            // 
            // buttonFind
            // 
            this.buttonFind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonFind.ImageIndex = 0;
            this.buttonFind.ImageList = this.imageListButtons;
            this.buttonFind.Location = new System.Drawing.Point(356, 121);
            this.buttonFind.Margin = new System.Windows.Forms.Padding(2);
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Size = new System.Drawing.Size(60, 60);
            this.buttonFind.TabIndex = 15;
            this.buttonFind.Text = "Find";
            this.buttonFind.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonFind.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonFind.UseVisualStyleBackColor = true;
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // textBoxDate
            // 
            this.textBoxDate.Location = new System.Drawing.Point(119, 116);
            this.textBoxDate.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxDate.Name = "textBoxDate";
            this.textBoxDate.Size = new System.Drawing.Size(198, 20);
            this.textBoxDate.TabIndex = 10;
            this.textBoxDate.KeyUp += new System.Windows.Forms.KeyEventHandler(this.entryField_KeyUp);
            // 
            // textBoxRevision
            // 
            this.textBoxRevision.Location = new System.Drawing.Point(119, 96);
            this.textBoxRevision.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxRevision.Name = "textBoxRevision";
            this.textBoxRevision.Size = new System.Drawing.Size(198, 20);
            this.textBoxRevision.TabIndex = 8;
            this.textBoxRevision.KeyUp += new System.Windows.Forms.KeyEventHandler(this.entryField_KeyUp);
            // 
            // textBoxAuthor
            // 
            this.textBoxAuthor.Location = new System.Drawing.Point(119, 76);
            this.textBoxAuthor.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxAuthor.Name = "textBoxAuthor";
            this.textBoxAuthor.Size = new System.Drawing.Size(198, 20);
            this.textBoxAuthor.TabIndex = 6;
            this.textBoxAuthor.KeyUp += new System.Windows.Forms.KeyEventHandler(this.entryField_KeyUp);
            // 
            // textBoxReference
            // 
            this.textBoxReference.Location = new System.Drawing.Point(119, 56);
            this.textBoxReference.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxReference.Name = "textBoxReference";
            this.textBoxReference.Size = new System.Drawing.Size(198, 20);
            this.textBoxReference.TabIndex = 4;
            this.textBoxReference.KeyUp += new System.Windows.Forms.KeyEventHandler(this.entryField_KeyUp);
            // 
            // textBoxInstrumentLine
            // 
            this.textBoxInstrumentLine.Location = new System.Drawing.Point(119, 36);
            this.textBoxInstrumentLine.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxInstrumentLine.Name = "textBoxInstrumentLine";
            this.textBoxInstrumentLine.Size = new System.Drawing.Size(198, 20);
            this.textBoxInstrumentLine.TabIndex = 2;
            this.textBoxInstrumentLine.KeyUp += new System.Windows.Forms.KeyEventHandler(this.entryField_KeyUp);
            // 
            // labelDate
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.Location = new System.Drawing.Point(16, 119);
            this.labelDate.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(30, 13);
            this.labelDate.TabIndex = 9;
            this.labelDate.Text = "Date";
            // 
            // labelRevision
            // 
            this.labelRevision.AutoSize = true;
            this.labelRevision.Location = new System.Drawing.Point(16, 99);
            this.labelRevision.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelRevision.Name = "labelRevision";
            this.labelRevision.Size = new System.Drawing.Size(48, 13);
            this.labelRevision.TabIndex = 7;
            this.labelRevision.Text = "Revision";
            // 
            // labelAuthor
            // 
            this.labelAuthor.AutoSize = true;
            this.labelAuthor.Location = new System.Drawing.Point(16, 79);
            this.labelAuthor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelAuthor.Name = "labelAuthor";
            this.labelAuthor.Size = new System.Drawing.Size(38, 13);
            this.labelAuthor.TabIndex = 5;
            this.labelAuthor.Text = "Author";
            // 
            // labelReference
            // 
            this.labelReference.AutoSize = true;
            this.labelReference.Location = new System.Drawing.Point(16, 59);
            this.labelReference.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelReference.Name = "labelReference";
            this.labelReference.Size = new System.Drawing.Size(57, 13);
            this.labelReference.TabIndex = 3;
            this.labelReference.Text = "Reference";
            // 
            // labelInstrumentLine
            // 
            this.labelInstrumentLine.AutoSize = true;
            this.labelInstrumentLine.Location = new System.Drawing.Point(16, 39);
            this.labelInstrumentLine.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelInstrumentLine.Name = "labelInstrumentLine";
            this.labelInstrumentLine.Size = new System.Drawing.Size(79, 13);
            this.labelInstrumentLine.TabIndex = 1;
            this.labelInstrumentLine.Text = "Instrument Line";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(2);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 24;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(987, 410);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDoubleClick);
            this.dataGridView1.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseUp);
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
            this.dataGridView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyUp);
            // 
            // fileSystemWatcherMetCalIni
            // 
            this.fileSystemWatcherMetCalIni.EnableRaisingEvents = true;
            this.fileSystemWatcherMetCalIni.SynchronizingObject = this;
            // 
            // fileSystemWatcherProcDir
            // 
            this.fileSystemWatcherProcDir.EnableRaisingEvents = true;
            this.fileSystemWatcherProcDir.SynchronizingObject = this;
            // 
            // errorProviderProcDirChanged
            // 
            this.errorProviderProcDirChanged.ContainerControl = this;
            // 
            // buttonCancelLoading
            // 
            this.buttonCancelLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancelLoading.BackColor = System.Drawing.Color.Transparent;
            this.buttonCancelLoading.FlatAppearance.BorderColor = System.Drawing.SystemColors.ButtonFace;
            this.buttonCancelLoading.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancelLoading.ImageIndex = 7;
            this.buttonCancelLoading.ImageList = this.imageListListView;
            this.buttonCancelLoading.Location = new System.Drawing.Point(969, 602);
            this.buttonCancelLoading.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCancelLoading.Name = "buttonCancelLoading";
            this.buttonCancelLoading.Size = new System.Drawing.Size(16, 16);
            this.buttonCancelLoading.TabIndex = 5;
            this.buttonCancelLoading.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.buttonCancelLoading.UseVisualStyleBackColor = false;
            this.buttonCancelLoading.Visible = false;
            this.buttonCancelLoading.Click += new System.EventHandler(this.buttonCancelLoading_Click);
            // 
            // FormProcedureOpen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(987, 619);
            this.Controls.Add(this.buttonCancelLoading);
            this.Controls.Add(this.splitContainerFilterAndGrid);
            this.Controls.Add(this.statusStripMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormProcedureOpen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Procedure Files in proc.dir";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormProcedureOpen_FormClosing);
            this.Load += new System.EventHandler(this.FormProcedureOpen_Load);
            this.Shown += new System.EventHandler(this.FormProcedureOpen_Shown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormProcedureOpen_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormProcedureOpen_KeyUp);
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.splitContainerFilterAndGrid.Panel1.ResumeLayout(false);
            this.splitContainerFilterAndGrid.Panel1.PerformLayout();
            this.splitContainerFilterAndGrid.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFilterAndGrid)).EndInit();
            this.splitContainerFilterAndGrid.ResumeLayout(false);
            this.panelReload.ResumeLayout(false);
            this.panelReload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcherMetCalIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcherProcDir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderProcDirChanged)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ImageList imageListListView;
        private System.Windows.Forms.SplitContainer splitContainerFilterAndGrid;
        private System.Windows.Forms.Button buttonFind;
        private System.Windows.Forms.TextBox textBoxDate;
        private System.Windows.Forms.TextBox textBoxRevision;
        private System.Windows.Forms.TextBox textBoxAuthor;
        private System.Windows.Forms.TextBox textBoxReference;
        private System.Windows.Forms.TextBox textBoxInstrumentLine;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelRevision;
        private System.Windows.Forms.Label labelAuthor;
        private System.Windows.Forms.Label labelReference;
        private System.Windows.Forms.Label labelInstrumentLine;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Label labelResults;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.ToolTip toolTipButtons;
        private System.Windows.Forms.ImageList imageListButtons;
        private System.Windows.Forms.Button buttonProcDir;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label labelFilterRecords;
        private System.Windows.Forms.Button buttonHide;
        private System.Windows.Forms.CheckBox checkBoxHidden;
        private System.Windows.Forms.Button buttonUnhide;
        private System.IO.FileSystemWatcher fileSystemWatcherMetCalIni;
        private System.IO.FileSystemWatcher fileSystemWatcherProcDir;
        private System.Windows.Forms.ErrorProvider errorProviderProcDirChanged;
        private System.Windows.Forms.Panel panelReload;
        private System.Windows.Forms.TextBox textBoxChanges;
        private System.Windows.Forms.Button buttonReload;
        private System.Windows.Forms.CheckBox checkBoxValidate;
        private System.Windows.Forms.Button buttonCancelLoading;
    }
}
