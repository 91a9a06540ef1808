/*
 * A popup dialog edits one optional numeric value per expert key for the currently selected
 * ingredient. On load it reads the expert key table and the ingredient–key table from
 * TaskController, builds one row of controls per key, and fills in any stored values. On OK it
 * first checks every entry and writes nothing if any is invalid. It then adds, updates or deletes
 * rows in the shared ingredient–key table. Position i in expertKeyOID and in the four control
 * arrays always refers to the i-th expert key row, in table order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Datasets.ColorantSetDSTableAdapters;

namespace Selratia.Admin
{
	public class EditIngredientExpertSystemForm : PopupForm
	{
		/// <summary>
		/// Holds the key OIDs in the same order as the control arrays, so the OK handler can match
		/// each text box back to its key.
		/// </summary>
		private Guid[] expertKeyOID;
		private Selratia.Biz.Datasets.ExpertSystemAdminDS.ExpertKeyDataTable expertKeys;
		private Selratia.Biz.Datasets.ColorantSetDS.Ingredient_ExpertKeyDataTable ingredientExpertKey;
		private Guid ingredientOID;
		/// <summary>
		/// Set on load from the key row count; it sizes every array and bounds both loops in the OK
		/// handler.
		/// </summary>
		private int numberOfKeys;
		private DevExpress.XtraEditors.LabelControl[] labelComment;
		private DevExpress.XtraEditors.LabelControl[] labelKey;
		private DevExpress.XtraEditors.LabelControl[] labelLimit;
		private DevExpress.XtraEditors.TextEdit[] textEdit;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private DevExpress.XtraEditors.SimpleButton buttonOK;
		private DevExpress.XtraEditors.PanelControl panelButtons;
		private DevExpress.XtraEditors.PanelControl panelExpertData;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private readonly System.ComponentModel.Container components = null;

		public EditIngredientExpertSystemForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void EditIngredientExpertSystemForm_Load(object sender, System.EventArgs e)
		{
			// numberOfKeys must be set before CreateControls runs, because that method sizes its
			// arrays from it.
			ingredientOID = TaskController.SelectedIngredientRow.Ingredient_OID;
			expertKeys = TaskController.ExpertData.ExpertKey;
			ingredientExpertKey = ((Selratia.Biz.Datasets.ColorantSetDS)TaskController.ColorantSet).Ingredient_ExpertKey;
			numberOfKeys = expertKeys.Rows.Count;
			expertKeyOID = new Guid[numberOfKeys];
			CreateControls();
			int i = 0;
			foreach(Selratia.Biz.Datasets.ExpertSystemAdminDS.ExpertKeyRow expertKeyRow in expertKeys)
			{
				expertKeyOID[i] = expertKeyRow.ExpertKey_OID;
				labelKey[i].Text = expertKeyRow.ExpertKey;
				// TOLERANCE and PROHIBITIVE both show ">=", GENERALIZED shows "<=", and any other
				// kind shows "?".
				switch((Selratia.Domain.Constants.EXPERT_LIMITKIND)expertKeyRow.LimitKind)
				{
					case Selratia.Domain.Constants.EXPERT_LIMITKIND.TOLERANCE:
						labelLimit[i].Text = ">=";
						break;
					case Selratia.Domain.Constants.EXPERT_LIMITKIND.PROHIBITIVE:
						labelLimit[i].Text = ">=";
						break;
					case Selratia.Domain.Constants.EXPERT_LIMITKIND.GENERALIZED:
						labelLimit[i].Text = "<=";
						break;
					default:
						labelLimit[i].Text = "?";
						break;
				}
				labelComment[i].Text = expertKeyRow.Memo;
				// Matches current, undeleted rows for this key and ingredient. More than one match
				// aborts the load, one match fills the box, and none leaves it blank.
				DataView view = new DataView(ingredientExpertKey, "ExpertKey_OID = '"+expertKeyOID[i].ToString()+"' AND Ingredient_OID = '"+ingredientOID.ToString()+"'","",DataViewRowState.CurrentRows);
				if (view.Count>1)
				{
					throw new System.ApplicationException("Duplicate expert key entry found.");
				}
				if (view.Count==1)
				{
					textEdit[i].EditValue = view[0].Row["Value"];
				}
				++i;
			}
		}

		private void CreateControls()
		{
			labelKey = new DevExpress.XtraEditors.LabelControl[numberOfKeys];
			labelLimit = new DevExpress.XtraEditors.LabelControl[numberOfKeys];
			textEdit = new DevExpress.XtraEditors.TextEdit[numberOfKeys];
			labelComment = new DevExpress.XtraEditors.LabelControl[numberOfKeys];
			for(int i=0 ; i<numberOfKeys ; i++)
			{
				// Controls are stacked 32 pixels apart, so the row at i = 2 sits at y = 16 + 2*32
				// = 80.
				int delta = 32;
				labelKey[i] = new DevExpress.XtraEditors.LabelControl();
				labelKey[i].ImeMode = System.Windows.Forms.ImeMode.NoControl;
				labelKey[i].Location = new System.Drawing.Point(16, 16 + i*delta);
				labelKey[i].Size = new System.Drawing.Size(100, 23);
				labelKey[i].TabIndex = 0;
				this.panelExpertData.Controls.Add(labelKey[i]);
				labelLimit[i] = new DevExpress.XtraEditors.LabelControl();
				labelLimit[i].ImeMode = System.Windows.Forms.ImeMode.NoControl;
				labelLimit[i].Location = new System.Drawing.Point(124, 16 + i*delta);
				labelLimit[i].Size = new System.Drawing.Size(20, 23);
				labelLimit[i].TabIndex = 0;
				this.panelExpertData.Controls.Add(labelLimit[i]);
				textEdit[i] = new DevExpress.XtraEditors.TextEdit();
				textEdit[i].EditValue = "";
				textEdit[i].Location = new System.Drawing.Point(152, 16 + i*delta);
				textEdit[i].Size = new System.Drawing.Size(75,21);
				// Labels keep TabIndex 0, so Tab moves through the text boxes in key order.
				textEdit[i].TabIndex = i+1;
				this.panelExpertData.Controls.Add(textEdit[i]);
				labelComment[i] = new DevExpress.XtraEditors.LabelControl();
				labelComment[i].ImeMode = System.Windows.Forms.ImeMode.NoControl;
				labelComment[i].Location = new System.Drawing.Point(240, 16 + i*delta);
				labelComment[i].Size = new System.Drawing.Size(224, 23);
				labelComment[i].TabIndex = 0;
				this.panelExpertData.Controls.Add(labelComment[i]);
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			bool ok = true;
			for (int i=0 ; i<numberOfKeys ; i++)
			{
				// Clearing ErrorText first removes flags left from an earlier attempt. Empty text
				// also makes the conversion throw, but it is accepted and means "no value"; only
				// non-empty, non-numeric text is flagged.
				try
				{
					textEdit[i].ErrorText = "";
					System.Convert.ToDouble(textEdit[i].Text);
				}
				catch (System.Exception)
				{
					if (textEdit[i].Text.Length!=0)
					{
						textEdit[i].ErrorText = "must be numeric";
						ok = false;
					}
				}
			}
			if (!ok)
			{
				// On failure the dialog stays open with the flagged boxes, and no data has been
				// changed.
				this.Cursor = Cursors.Default;
				return;
			}
			for (int i=0 ; i<numberOfKeys ; i++)
			{
				// With no existing row, non-empty text adds a row with a new sequential GUID, the
				// key's label text and the value, while empty text does nothing. With one existing
				// row, non-empty text overwrites its Value and empty text deletes it.
				DataView view = new DataView(ingredientExpertKey, "ExpertKey_OID = '"+expertKeyOID[i].ToString()+"' AND Ingredient_OID = '"+ingredientOID.ToString()+"'","",DataViewRowState.CurrentRows);
				if (view.Count>1)
				{
					throw new System.ApplicationException("Duplicate expert key entry found.");
				}
				else if (view.Count==0)
				{
					if (textEdit[i].Text!="")
					{
						ingredientExpertKey.AddIngredient_ExpertKeyRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), TaskController.SelectedIngredientRow, expertKeyOID[i], System.Convert.ToDouble(textEdit[i].Text),labelKey[i].Text);
					}
				}
				else if (textEdit[i].Text!="")
				{
					view[0].Row["Value"] = Convert.ToDouble(textEdit[i].Text);
				}
				else
				{
					view.Delete(0);
				}
			}
			// Setting DialogResult closes the modal dialog. buttonOK has no DialogResult of its
			// own, so an invalid entry keeps the form open.
			this.DialogResult = DialogResult.OK;
			this.Cursor = Cursors.Default;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// buttonCancel carries DialogResult.Cancel, so Cancel or Escape closes the dialog without
		/// running any data code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditIngredientExpertSystemForm));
			this.panelButtons = new DevExpress.XtraEditors.PanelControl();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			this.panelExpertData = new DevExpress.XtraEditors.PanelControl();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.buttonOK);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Name = "panelButtons";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// panelExpertData
			// 
			resources.ApplyResources(this.panelExpertData, "panelExpertData");
			this.panelExpertData.Name = "panelExpertData";
			// 
			// EditIngredientExpertSystemForm
			// 
			this.AcceptButton = this.buttonOK;
			this.Appearance.Options.UseBackColor = true;
			this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelExpertData);
			this.Controls.Add(this.panelButtons);
			this.Name = "EditIngredientExpertSystemForm";
			this.Load += new System.EventHandler(this.EditIngredientExpertSystemForm_Load);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
