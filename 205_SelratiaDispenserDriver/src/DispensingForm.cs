using Selratia.Localization.Abstractions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls.UI;

namespace Selratia.Dispenser.Driver
	{
	public class DispensingForm : RootForm2
		{
		/// <summary>
		/// Zero-based index of the highlighted line; it starts at 0 and only grows, one step per
		/// Next click.
		/// </summary>
		private int iLine;
		/// <summary>
		/// When false, SetHighlight does nothing and returns false, and Load hides the Next button.
		/// </summary>
		private bool highLight;
		private Color highLightColor;
		private Color normalColor;
		private Font highLightFont;
		private Font normalFont;
	   
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.SimpleButton buttonNextIngredient;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private System.Windows.Forms.RichTextBox richTextBoxRecipe;
		private DevExpress.XtraEditors.LabelControl label6;
		private DevExpress.XtraEditors.LabelControl labelUnit;
        
		public DispensingForm()
			{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			highLightColor = Color.Blue;
			normalColor = Color.Black;
			// Both fonts come from the box's designer font at the caret; the highlight font is
			// twice its size and bold.
			Font testFont = richTextBoxRecipe.SelectionFont;
			highLightFont = new Font(testFont.FontFamily, testFont.Size * 2, FontStyle.Bold);
			normalFont = new Font(testFont.FontFamily, testFont.Size, FontStyle.Regular);
			}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Recipe
			{
			get { return richTextBoxRecipe.Text; }
			set { richTextBoxRecipe.Text = value; }
			}
        
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DispenseUnit
			{
			get { return labelUnit.Text; }
			set { labelUnit.Text = value; }
			}
        
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HighLightColor
			{
			get { return highLightColor.ToArgb(); }
			set { highLightColor = Color.FromArgb(value); }
			}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int NormalColor
			{
			get { return normalColor.ToArgb(); }
			set { normalColor = Color.FromArgb(value); }
			}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int NormalFontSize
			{
			get { return (int)normalFont.Size; }
			set { normalFont = new Font(normalFont.FontFamily, value, FontStyle.Regular); }
			}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HighLightFontSize
			{
			get { return (int)highLightFont.Size; }
			set { highLightFont = new Font(highLightFont.FontFamily, value, FontStyle.Regular); }
			}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HighLight
			{
			get { return highLight; }
			set { highLight = value; }
			}

		/// <summary>
		/// The argument to SetHighlight means reset, so true restores the current line to normal.
		/// Once iLine passes the last line, GetFirstCharIndexFromLine gives -1 and
		/// SetHighlight(false) returns false, which switches the form to closing with OK.
		/// </summary>
		private void buttonNextIngredient_Click(object sender, System.EventArgs e)
			{
			SetHighlight(true);
			iLine++;
			if (!SetHighlight(false))
				{
				buttonNextIngredient.Enabled = false;
				buttonCancel.Text = Literals.Instance.GetLiteral("CLOSE");
				buttonCancel.DialogResult = DialogResult.OK;
				}
			}

		private void DispensingForm_Load(object sender, System.EventArgs e)
			{
			richTextBoxRecipe.ForeColor = normalColor;

			// Select the text of the control 
			richTextBoxRecipe.SelectAll();

			// Set the SelectionFont 
			richTextBoxRecipe.SelectionFont = normalFont;

			// Set the SelectionColor 
			richTextBoxRecipe.SelectionColor = normalColor;
			// Only this call may widen the form; the SizeChanged handler passes false, so that
			// resizing cannot set off a further resize.
			SetTabs(true);
			SetHighlight(false);
			if (!highLight)
				{
				buttonNextIngredient.Visible = false;
				}
			}

		#region Tabs
		private void richTextBoxRecipe_SizeChanged(object sender, System.EventArgs e)
			{
			SetTabs(false);
			}
        
		/// <summary>
		/// MeasureTabs gives column widths. If their total is narrower than the box, every width is
		/// scaled up to fill it: widths 50, 30 and 20 total 100, a 200 pixel box gives factor 2, so
		/// the widths become 100, 60 and 40. The running sum then turns the widths into absolute
		/// tab stops, here 100, 160 and 200.
		/// </summary>
		private void SetTabs(bool resizeWindow)
			{
			IList<int> tabPosArray = new List<int>();
			int actualSize = MeasureTabs(tabPosArray);
			int x = richTextBoxRecipe.Size.Width;
			if (actualSize > 0 && actualSize < x)
				{
				float factor = x / (float) actualSize;
				for (int i = 0; i < tabPosArray.Count; i++)
					tabPosArray[i] = (int)(tabPosArray[i] * factor);
				}
			for (int i = 1; i < tabPosArray.Count; i++)
				tabPosArray[i] += tabPosArray[i - 1];

			richTextBoxRecipe.SelectAll();
			int[] retPos = new int[tabPosArray.Count];
			tabPosArray.CopyTo(retPos, 0);
			richTextBoxRecipe.SelectionTabs = retPos;
			if (resizeWindow)
				{
				// The form only grows. Its new width is the measured total plus the margin the
				// form keeps around the box.
				if (actualSize > Size.Width)
					{
					SetBounds(Bounds.X, Bounds.Y, actualSize + (Size.Width - richTextBoxRecipe.Size.Width), Size.Height);
					}
				}
			// SelectAll moved the selection, so this selects the current line again and reapplies
			// its highlight.
			SetHighlight(false);
			}
        
		/// <summary>
		/// Each tab-separated column keeps the widest token over all lines, plus one pixel. Widths
		/// are measured in the highlight font so a highlighted line still fits. Lines with fewer
		/// tokens leave the later columns unchanged. The return value is the sum of all columns.
		/// </summary>
		private int MeasureTabs(IList<int> tabPosArray)
			{
			using Graphics graphics = richTextBoxRecipe.CreateGraphics();
			string[] lines = richTextBoxRecipe.Text.Split('\n');
			foreach (string line in lines)
				{
				string[] tokens = line.Split('\t');
				for (int i = 0; i < tokens.Length; i++)
					{
					if (i >= tabPosArray.Count)
						tabPosArray.Add(0);
					int newWidth = (int)graphics.MeasureString(tokens[i], highLightFont).Width;
					tabPosArray[i] = System.Math.Max(tabPosArray[i], newWidth + 1);
					}
				}
			int totalWidth = 0;
			foreach (int w in tabPosArray)
				totalWidth += w;

			return totalWidth;
			}
		#endregion

		/// <summary>
		/// Returns false when highlighting is off or iLine lies past the last line. The last line
		/// has no next line start, so it is selected up to the end of the text.
		/// </summary>
		private bool SetHighlight(bool reset)
			{
			if (!highLight)
				{
				return false;
				}
			int linestart = richTextBoxRecipe.GetFirstCharIndexFromLine(iLine);
			if (linestart < 0)
				{
				return false;
				}
			int lineend = richTextBoxRecipe.GetFirstCharIndexFromLine(iLine + 1);
			if (lineend < 0)
				{
				richTextBoxRecipe.Select(linestart, richTextBoxRecipe.TextLength - linestart);
				}
			else
				{
				richTextBoxRecipe.Select(linestart, lineend - linestart);
				}
			// Set the SelectionFont 
			richTextBoxRecipe.SelectionFont = reset ? normalFont : highLightFont;

			// Set the SelectionColor 
			richTextBoxRecipe.SelectionColor = reset ? normalColor : highLightColor;
			return true;
			}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if(disposing && (components != null))
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DispensingForm));
			this.buttonNextIngredient = new DevExpress.XtraEditors.SimpleButton();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.richTextBoxRecipe = new System.Windows.Forms.RichTextBox();
			this.label6 = new DevExpress.XtraEditors.LabelControl();
			this.labelUnit = new DevExpress.XtraEditors.LabelControl();
			this.SuspendLayout();
			// 
			// buttonNextIngredient
			// 
			resources.ApplyResources(this.buttonNextIngredient, "buttonNextIngredient");
			this.buttonNextIngredient.CausesValidation = false;
			this.buttonNextIngredient.Name = "buttonNextIngredient";
			this.buttonNextIngredient.Click += new System.EventHandler(this.buttonNextIngredient_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// richTextBoxRecipe
			// 
			this.richTextBoxRecipe.AcceptsTab = true;
			resources.ApplyResources(this.richTextBoxRecipe, "richTextBoxRecipe");
			this.richTextBoxRecipe.Name = "richTextBoxRecipe";
			this.richTextBoxRecipe.ReadOnly = true;
			this.richTextBoxRecipe.SizeChanged += new System.EventHandler(this.richTextBoxRecipe_SizeChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// labelUnit
			// 
			resources.ApplyResources(this.labelUnit, "labelUnit");
			this.labelUnit.Name = "labelUnit";
			// 
			// DispensingForm
			// 
			this.AcceptButton = this.buttonNextIngredient;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.labelUnit);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.richTextBoxRecipe);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonNextIngredient);
			this.Name = "DispensingForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.DispensingForm_Load);
			this.ResumeLayout(false);

			}
		#endregion
		}
	}
