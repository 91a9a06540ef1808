using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Selratia.Controls.UI;
using DevExpress.Utils.Frames;
using DevExpress.XtraEditors;


namespace Selratia.Dispenser.Driver
{
    ///<summary>
    /// Summary description for DispensingForm.
    ///</summary>
    public class DispensingForm : RootForm
    {
        /// <summary>
        /// Zero-based index of the recipe line currently in the highlight look; it starts at 0 and
        /// only grows, one step per Next click.
        /// </summary>
        private int iLine;
        /// <summary>
        /// When false the Next button is hidden on load, so the operator cannot step past the first
        /// line.
        /// </summary>
        private bool highLight;

        private Color highLightColor;
        private Color normalColor;

        private Font highLightFont;
        private Font normalFont;

        // <summary>
        // Required designer variable.
        // </summary>
        private IContainer components;
        private SimpleButton buttonNextIngredient;
        private SimpleButton buttonCancel;
        private RichTextBox richTextBoxRecipe;
        private LabelControl labelUnit;
        private LabelControl label6;
        public static string VssId = "$Id$";

        ///<summary>
        /// Builds the form and the default highlight and normal fonts.
        ///</summary>
        public DispensingForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            highLightColor = Color.Blue;
            normalColor = Color.Black;

            // Both fonts take their family from the text box's designer font; the highlight font
            // is bold at twice its size, so a 9 point base gives an 18 point highlight.
            Font f1 = richTextBoxRecipe.SelectionFont;
            highLightFont = new Font(f1.FontFamily, f1.Size * 2f, FontStyle.Bold);
            normalFont = new Font(f1.FontFamily, f1.Size, FontStyle.Regular);

        }

        #region Properties
        /// <summary>
        /// Recipe.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Recipe
        {
            get
            {
                return richTextBoxRecipe.Text;
            }
            set
            {

                richTextBoxRecipe.Text = value;

            }
        }
        /// <summary>
        /// Dispense Unit.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DispenseUnit
        {
            get
            {
                return labelUnit.Text;
            }
            set
            {

                labelUnit.Text = value;

            }
        }
        /// <summary>
        /// Highlight color.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HighLightColor
        {
            get
            {
                // Colors travel as ARGB integers so they can be copied straight from a stored
                // configuration row.
                return highLightColor.ToArgb();
            }
            set
            {

                highLightColor = Color.FromArgb(value);

            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int NormalColor
        {
            get
            {
                return normalColor.ToArgb();
            }
            set
            {

                normalColor = Color.FromArgb(value);

            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int NormalFontSize
        {
            get
            {
                // The float size is truncated, so a size of 8.25 reads back as 8.
                return (int)normalFont.Size;
            }
            set
            {

                // Only the size changes and the family is kept; the new font is used the next time
                // Load or SetHighlight applies it, while text already formatted keeps the old one.
                normalFont = new Font(normalFont.FontFamily, value, FontStyle.Regular);

            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HighLightFontSize
        {
            get
            {
                return (int)highLightFont.Size;
            }
            set
            {

                highLightFont = new Font(highLightFont.FontFamily, value, FontStyle.Regular);

            }
        }
        /// <summary>
        /// Step-by-step highlighting of the ingredients.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HighLight
        {
            get
            {
                return highLight;
            }
            set
            {

                highLight = value;

            }
        }
        #endregion Properties

        #region Events
        private void buttonNextIngredient_Click(object sender, EventArgs e)
        {
            // Order matters: the current line is reset before the index moves, otherwise the old
            // line would keep the highlight look.
            SetHighlight(true);
            iLine++;
            // Once iLine runs past the last line, SetHighlight finds no start index and returns
            // false, so the button is disabled and iLine stays one past the end.
            if (!SetHighlight(false))
            {
                buttonNextIngredient.Enabled = false;
            }
        }

        private void DispensingForm_Load(object sender, EventArgs e)
        {
            richTextBoxRecipe.ForeColor = normalColor;

            // Selecting everything and setting the selection font and color makes the normal look
            // the base for every line before any tab or highlight work.
            richTextBoxRecipe.SelectAll();
            richTextBoxRecipe.SelectionFont = normalFont;
            richTextBoxRecipe.SelectionColor = normalColor;

            // Passing true lets this first layout widen the form; later calls from SizeChanged
            // pass false, so a resize cannot trigger another widening.
            SetTabs(true);

            SetHighlight(false);
            if (!highLight)
            {
                // The first line still gets the highlight look in this mode; only stepping is
                // turned off.
                buttonNextIngredient.Visible = false;
            }

        }

        private void richTextBoxRecipe_SizeChanged(object sender, EventArgs e)
        {
            SetTabs(false);
        }
        #endregion Events

        /// <summary>
        /// Set the tab positions of the richTextBoxRecipe control and widen the window if needed.
        /// </summary>
        /// <param name="resizeWindow">false if this is not the initial window resize call.</param>
        private void SetTabs(bool resizeWindow)
        {
            IList<int> tabPosArray = new List<int>();
            // One width comes back per tab column, and tabWidth is their sum, the width the widest
            // row needs.
            int tabWidth = MeasureTabs(tabPosArray);
            int controlWidth = richTextBoxRecipe.Size.Width;
            if (tabWidth > 0 && tabWidth < controlWidth)
            {   // Growth ratio
                // When the text fits, all columns are stretched by one common factor to fill the
                // box: widths 51, 31 and 26 (sum 108) in a 216 pixel box give a ratio of 217/108,
                // about 2.01, and widths 102, 62 and 52.
                float ratio = ((float)(controlWidth + 1)) / tabWidth;

                for (int i = 0; i < tabPosArray.Count; i++)
                {
                    tabPosArray[i] = (int)(tabPosArray[i] * ratio);
                }
            }
            // convert pos to distance
            for (int i = 1; i < tabPosArray.Count; i++)
            {
                // A running sum turns column widths into absolute tab stops, so 102, 62, 52 become
                // 102, 164, 216.
                tabPosArray[i] = tabPosArray[i] + tabPosArray[i - 1];
            }

            // Tab stops apply to the selected paragraphs, hence the select-all first.
            richTextBoxRecipe.SelectAll();
            int[] tab = new int[tabPosArray.Count];
            tabPosArray.CopyTo(tab, 0);
            richTextBoxRecipe.SelectionTabs = tab;

            if(resizeWindow)
            { 
                // The window grows only if the text is wider than the text box; the border width
                // is kept by adding the form-to-control width difference.
                if (tabWidth > controlWidth)
                {
                    base.SetBounds(Bounds.X, Bounds.Y, tabWidth + (base.Size.Width - richTextBoxRecipe.Size.Width), base.Size.Height);
                }
            }
            
            // Marking the current line again also moves the selection off the whole text and back
            // to that line.
            SetHighlight(false);
        }

        /// <summary>
        /// Measure string width in the given font an store the width for all tab pos in array.
        /// </summary>
        /// <param name="tabPosArray"></param>
        /// <returns>Tex Field Width</returns>
        private int MeasureTabs(IList<int> tabPosArray)
        {
          
            using (Graphics g = richTextBoxRecipe.CreateGraphics())
            {
                // Lines are split on the same newline the driver puts between recipe rows, and
                // each line on tabs; a line with fewer cells only widens the columns it has.
                foreach (string s in richTextBoxRecipe.Text.Split('\n'))
                {
                    string[] sTab = s.Split('\t');

                    for (int iTab = 0; iTab < sTab.Length; iTab++)
                    {
                        if (iTab >= tabPosArray.Count)
                        {
                            tabPosArray.Add(0);
                        }
                        // Widths are measured in the highlight font so a line still fits when it
                        // is enlarged, and one pixel per column is added as spacing.
                        int w = (int)g.MeasureString(sTab[iTab], highLightFont).Width;
                        tabPosArray[iTab] = Math.Max(tabPosArray[iTab], w + 1);
                    }
                }
                int sum = 0;
                foreach (int i in tabPosArray)
                {
                    sum += i;
                }
                return sum;
            }
        }

        ///<summary>
        /// Highlight actual ingredient specified in global iLine
        ///</summary>
        ///<param name="reset">When true shows the ingredient in the normal font and color. When false shows it in the highlight font and color.</param>
        ///<returns> returns true when line was found.</returns>
        private bool SetHighlight(bool reset)
        {
            // GetFirstCharIndexFromLine returns -1 past the last line, which is how the end of the
            // recipe is detected.
            int charOffsSt = richTextBoxRecipe.GetFirstCharIndexFromLine(iLine);
            if (charOffsSt < 0)
            {
                return false;
            }
            int charOffsEnd = richTextBoxRecipe.GetFirstCharIndexFromLine(iLine + 1);
            // The last line has no following line, so its selection runs to the end of the text.
            if (charOffsEnd < 0)
            {
                richTextBoxRecipe.Select(charOffsSt, richTextBoxRecipe.TextLength - charOffsSt);
            }
            else
            {
                richTextBoxRecipe.Select(charOffsSt, charOffsEnd - charOffsSt);
            }
            richTextBoxRecipe.SelectionFont = reset ? normalFont : highLightFont;
            richTextBoxRecipe.SelectionColor = reset ? normalColor : highLightColor;
            return true;
        }

        ///<summary>
        /// Clean up any resources being used.
        ///</summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DispensingForm));
            this.buttonNextIngredient = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.richTextBoxRecipe = new System.Windows.Forms.RichTextBox();
            this.labelUnit = new DevExpress.XtraEditors.LabelControl();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // buttonNextIngredient
            // 
            resources.ApplyResources(this.buttonNextIngredient, "buttonNextIngredient");
            this.buttonNextIngredient.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonNextIngredient.Appearance.Options.UseFont = true;
            this.buttonNextIngredient.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.buttonNextIngredient.CausesValidation = false;
            this.buttonNextIngredient.Name = "buttonNextIngredient";
            this.buttonNextIngredient.Click += new System.EventHandler(this.buttonNextIngredient_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonCancel.Appearance.Options.UseFont = true;
            this.buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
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
            // labelUnit
            // 
            resources.ApplyResources(this.labelUnit, "labelUnit");
            this.labelUnit.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelUnit.Appearance.Options.UseFont = true;
            this.labelUnit.Name = "labelUnit";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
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
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.DispensingForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
