/*
 * Lets the user create or edit a struct definition, meaning a name plus an ordered list of
 * members, then validates it and optionally writes it to the definition file. The constructor
 * wires the control handlers and picks either a new struct with a placeholder name or the struct
 * passed in. When data types are required, it also loads the unmanaged type list that feeds both
 * the grid's combo cells and validation. The grid is rebuilt from SelectedStruct.Members whenever
 * members are added or removed. OK runs ValidateStruct and then SaveStructDefinition, and closes
 * with DialogResult.OK only if both succeed.
 */
using Selmetra.Calibration.Metcal.Fsc.Wizard.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
	/// <summary>
	/// This dialog allows the FSC Wizard user to define a struct that MET/CAL wants to pass as an argument or return
	/// </summary>
	public partial class DefineStruct : Form
	{
		#region Class Members

		/// <summary>
		/// An empty path disables the write checkbox.
		/// </summary>
		private string _xmlDefinitionFile = string.Empty;
		private const string _newStruct = "<NewStruct>";
		private BindingSource _memberSource = new BindingSource();
		private BindingSource _memberDataTypeSource = new BindingSource();
		private bool _isNewStruct = false;
		private List<string> _dataTypes = new List<string>();
		/// <summary>
		/// When true, the data type column is shown and checked during validation, and the write
		/// checkbox is hidden but pre-checked, so saving always attempts a write.
		/// </summary>
		private bool _requireDataTypes = true;

		public Struct SelectedStruct;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor for this class
		/// </summary>
		public DefineStruct(string xmlDefinitionFile, Struct str, bool requireDataTypes)
		{
			InitializeComponent();
			_xmlDefinitionFile = xmlDefinitionFile;
			_requireDataTypes = requireDataTypes;
			chkWriteDefinition.Enabled = !_xmlDefinitionFile.Equals(string.Empty);
			chkWriteDefinition.Visible = !_requireDataTypes;
			chkWriteDefinition.Checked = _requireDataTypes;
			SetupEventHandlers();
			// A null struct means creation: it gets the placeholder name and sets _isNewStruct,
			// which later triggers the overwrite check. An existing struct keeps its name locked.
			if (str == null)
			{
				SelectedStruct = new Struct();
				SelectedStruct.Name = _newStruct;
				_isNewStruct = true;
			}
			else
			{
				SelectedStruct = str;
				txtStructName.ReadOnly = true;
			}
			// This must follow the assignment of SelectedStruct, because the handlers attach to
			// that specific instance.
			SetupStructEventHandlers();
			gvMembers.DataSource = _memberSource;
			if (_requireDataTypes)
			{
				// Passing false leaves struct types out of the list, so members can only use
				// mapped types or the "!<undefined>" marker.
				_dataTypes = DllUtilities.GetUnmanagedDataTypes(false, _xmlDefinitionFile);
				_memberDataTypeSource.DataSource = _dataTypes;
			}
		}
		#endregion

		#region Private event handler setup

		private void SetupStructEventHandlers()
		{
			// The sender s is formatted into the message, so whatever WriteStruct raises the event
			// with appears as the struct name.
			SelectedStruct.WriteStructSuccess += delegate (object s, EventArgs args)
			{
				MessageBox.Show(string.Format("The definition for the struct '{0}' has been successfully written to the definition file.", s), "Struct Definition Recorded", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			};
			SelectedStruct.WriteStructFailed += delegate (object s, EventArgs args)
			{
				MessageBox.Show(string.Format("The definition for the struct '{0}' could not be written to the definition file.", s), "Struct Definition Not Recorded", MessageBoxButtons.OK, MessageBoxIcon.Error);
			};			
		}

		/// <summary>
		/// Setup all the event handlers for the dialog controls
		/// </summary>
		private void SetupEventHandlers()
		{
			Shown += delegate (object s, EventArgs e)
			{
				PopulateStruct();
			};
			btnOK.Click += delegate (object s, EventArgs e)
			{
				if (!ValidateStruct())
				{
					return;
				}
				if (SaveStructDefinition())
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			};

			btnCancel.Click += delegate (object s, EventArgs e)
			{
				if (MessageBox.Show("Are you sure you want to cancel? Any changes made will be lost!", "Confirm Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					DialogResult = DialogResult.Cancel;
					Close();
				}
			};
			txtStructName.KeyPress += delegate (object s, KeyPressEventArgs e)
			{
			};
			// The typed name reaches SelectedStruct only here, and ValidateStruct reads
			// SelectedStruct.Name rather than the text box.
			txtStructName.Leave += delegate (object s, EventArgs e)
			{
				SelectedStruct.Name = txtStructName.Text;
			};
			gvMembers.DataError += delegate (object s, DataGridViewDataErrorEventArgs e)
			{
			};
			gvMembers.CellLeave += delegate (object s, DataGridViewCellEventArgs e)
			{
				gvMembers.AutoResizeColumns();
			};
			gvMembers.CellValidating += delegate (object s, DataGridViewCellValidatingEventArgs e)
			{
			};
			btnNewMember.Click += delegate (object s, EventArgs e)
			{
				// The source is unbound before the list changes and rebound in SetupMembersGrid,
				// so the grid regenerates its rows and combo cells from the updated list.
				_memberSource.DataSource = null;
				// The default name is based on the count: with two members the new one is "arg3".
				// After deletions this can repeat an existing name, which ValidateStruct then
				// reports as a duplicate.
				SelectedStruct.Members.Add(new Member() {Name = string.Format("arg{0}", SelectedStruct.Members.Count + 1)});
				SetupMembersGrid();
				gvMembers.CurrentCell = gvMembers.Rows[gvMembers.RowCount - 1].Cells[0];
				gvMembers.BeginEdit(true);
			};
			btnDeleteMember.Click += delegate (object s, EventArgs e)
			{
				if (gvMembers.CurrentRow != null)
				{
					if (MessageBox.Show(string.Format("Are you sure you want to delete the struct member '{0}'?", gvMembers.CurrentRow.Cells["Name"].Value), "Confirm Delete Struct Member", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
						// The row index is captured while the grid is still bound. It matches the
						// Members index because the rows are generated from that list in order.
						int index = gvMembers.CurrentRow.Index;
						_memberSource.DataSource = null;
						SelectedStruct.Members.RemoveAt(index);
						SetupMembersGrid();
					}
				}
			};
			btnGenerateCode.Click += delegate (object s, EventArgs e)
			{
				Clipboard.SetText(SelectedStruct.GenerateMETCALProcedureCode());
				MessageBox.Show("The code for this struct has been copied to the clipboard.", "MET/CAL Procedure Code Generation");
			};
		}

		#endregion
		#region Private methods

		private void PopulateStruct()
		{
			txtStructName.Text = SelectedStruct.Name;
			SetupMembersGrid();
		}

		private void SetupMembersGrid()
		{
			_memberSource.DataSource = SelectedStruct.Members;
			gvMembers.AllowUserToResizeColumns = true;
			gvMembers.AllowUserToAddRows = false;
			gvMembers.AllowUserToDeleteRows = false;
			gvMembers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			gvMembers.Columns["Name"].ReadOnly = false;
			gvMembers.Columns["Name"].DisplayIndex = 0;
			if (_requireDataTypes)
			{
				gvMembers.Columns["DataTypeName"].ReadOnly = false;
				gvMembers.Columns["DataTypeName"].HeaderText = "Data Type";
				gvMembers.Columns["DataTypeName"].DisplayIndex = 1;
				gvMembers.Columns["DataTypeName"].Visible = true;
				for (int i = 0; i < gvMembers.RowCount; i++)
				{
					if (gvMembers[gvMembers.Columns["DataTypeName"].Index, i].GetType() != typeof(DataGridViewComboBoxCell))
					{
						DataGridViewComboBoxCell dataTypeName = new DataGridViewComboBoxCell();
						dataTypeName.DataSource = _memberDataTypeSource;
						dataTypeName.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
						dataTypeName.DisplayStyleForCurrentCellOnly = true;
						gvMembers[gvMembers.Columns["DataTypeName"].Index, i] = dataTypeName;
					}
				}
				gvMembers.Columns["ByRef"].Visible = false;
				gvMembers.Columns["DataType"].Visible = false;
				gvMembers.Columns["Value"].Visible = false;
				gvMembers.Columns["Position"].Visible = false;

				gvMembers.Refresh();
			}
			else
			{
				gvMembers.Columns["DataTypeName"].Visible = false;
			}
		}

		/// <summary>
		/// Validates the struct definition.
		/// </summary>
		/// <returns></returns>
		private bool ValidateStruct()
		{
			// Messages are collected in l. Every rule here also sets hasErrors, so any message
			// blocks the save after the issues dialog is shown.
			List<string> l = new List<string>();
			int position = 0;
			bool hasErrors = false;

			// Validate the struct name
			if (!Utilities.ValidateName(SelectedStruct.Name))
			{
				l.Add(string.Format("Struct '{0}': Name cannot be blank and must begin with an alpha character and spaces are not allowed", SelectedStruct.Name));
				hasErrors = true;
			}
			// Make sure there is at least one member
			if (SelectedStruct.Members.Count <= 0)
			{
				l.Add(string.Format(" - Struct '{0}': Must have at least one member", SelectedStruct.Name));
				hasErrors = true;
			}
			List<string> names = new List<string>();
			// Validate each member
			foreach (Member mem in SelectedStruct.Members)
			{
				// Positions are renumbered from 0 in list order on every validation, so deleted
				// members leave no gaps.
				mem.Position = position++;
				if (!Utilities.ValidateName(mem.Name))
				{
					l.Add(string.Format(" - Member '{0}': Name cannot be blank and must begin with an alpha character and spaces are not allowed", mem.Name));
					hasErrors = true;
				}
				// Names are compared case-sensitively, so "Arg1" and "arg1" both pass. Three
				// members named "x" produce two duplicate messages.
				if (names.Contains(mem.Name))
				{
					l.Add(string.Format(" - Member '{0}': All member names must be unique", mem.Name));
					hasErrors = true;
				}
				names.Add(mem.Name);
				if (_requireDataTypes)
				{
					if (!_dataTypes.Contains(mem.DataTypeName))
					{
						l.Add(string.Format(" - Member '{0}': Data type not defined", mem.Name));
						hasErrors = true;
					}
					if (!Utilities.ValidateDataType(mem.DataTypeName))
					{
						l.Add(string.Format(" - Member '{0}': Invalid data type", mem.Name));
						hasErrors = true;
					}
					// A trailing asterisk only ever sets ByRef to true. A type without one leaves
					// the existing value unchanged.
					if (mem.DataTypeName.EndsWith("*"))
					{
						mem.ByRef = true;
					}
				}
			}
			if (l.Count > 0)
			{
				string m = "The following validation issues were detected with the struct definition.";
				m += (hasErrors) ? " These issues must be resolved before the definition can be written." : " Click OK to write the definition anyway or click Cancel to fix these issues.";
				ValidationIssues dlg = new ValidationIssues(l, m, !hasErrors);
				dlg.ShowDialog();
				// This returns false when there are errors, or when the user cancels a
				// warnings-only dialog.
				if (hasErrors || dlg.DialogResult == DialogResult.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Saves the struct definition.
		/// </summary>
		/// <returns></returns>
		private bool SaveStructDefinition()
		{
			// When the box is unchecked, the dialog still closes with OK and the caller receives
			// SelectedStruct without anything being written.
			if (!chkWriteDefinition.Checked)
			{
				return true;
			}
			// The overwrite prompt applies only to new structs, because edits to an existing
			// struct replace its definition without asking. Answering No returns false, which
			// keeps the dialog open.
			if (_isNewStruct && Struct.StructExists(_xmlDefinitionFile, SelectedStruct.Name))
			{
				if (MessageBox.Show(string.Format("There is already a struct defined with the name '{0}'. Do you want to overwrite the existing struct definition?\n\nWARNING: Overwriting an existing definition may break all function definitions that use this struct!!", SelectedStruct.Name), "Confirm Overwrite Struct Definition", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					return false;
				}
			}
			// The result decides whether the dialog closes. The success or failure message comes
			// from the handlers attached in SetupStructEventHandlers.
			return SelectedStruct.WriteStruct(_xmlDefinitionFile);
		}
		#endregion
	}
}
