/*
 * A small top-most dialog for typing or changing a name. Each public constructor takes one data
 * source together with the object's Guid. OK trims the text, rejects an empty name, and checks for
 * duplicates against whichever source was supplied before closing. Callers read NewName after the
 * dialog closes: it holds the trimmed text after OK and null after Cancel. If the dialog is closed
 * any other way, NewName keeps the cleaned initial name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using Selratia.Framework.StringUtils;
using DevExpress.XtraEditors;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Localization.Abstractions;

using Selratia.Biz.Datasets;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Controls.UI
{
    public class NameEditForm : RootForm2
    {
        /// <summary>
        /// This is null when ServiceLocator.ObjectFactory is null, so every logging call uses ?.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger<NameEditForm>();
        private static readonly Literals Lit = Literals.Instance;

        private SimpleButton btnCancel;

        private SimpleButton btnOK;

        private TextEdit textEditName;

        private readonly SampleDS sampleDs;

        private readonly ResultDS resultDs;

        private readonly ReportSettingsDS reportSettingsDs;

        private readonly BrandDS brandDs;

        private readonly TintingDS dsWithCan;

        private readonly ColorantSetDS colorantSetDs;

        private readonly IList<ProductTemplate> productTemplates;

        private string name;

        private readonly Guid objectOid;

        /// <summary>
        /// Opens at the mouse cursor instead of at any saved location; the constructors that chain
        /// to this one can still override that.
        /// </summary>
        public NameEditForm()
        {
            this.IgnorePreviousFormLocation = true;
            this.InitializeComponent();
            this.Location = System.Windows.Forms.Cursor.Position;
        }

        private NameEditForm(string name)
            : this()
        {
            // A null name becomes empty, and control characters are logged and stripped, so the
            // edit box never starts with them.
            this.name = name != null ? name : "";
            if (StringHelper.NrControlCharacters(this.name) > 0)
            {
                Log?.Warn("name contains control character! '" + name + "'");
                this.name = StringHelper.ReplaceControlCharacters(this.name, "");
            }
            this.textEditName.Text = this.name;
            this.textEditName.Focus();
        }

        /// <summary>
        /// The Guid is kept so the duplicate checks in btnOK_Click can be given the edited object.
        /// </summary>
        private NameEditForm(string name, Guid objectOid) : this(name)
        {
            this.objectOid = objectOid;
        }

        public NameEditForm(SampleDS sampleDs, string name, Guid sampleOid) : this(name, sampleOid)
        {
            this.sampleDs = sampleDs;
        }

        /// <summary>
        /// The result dialog turns IgnorePreviousFormLocation back to false after the base
        /// constructor set it to true.
        /// </summary>
        public NameEditForm(ResultDS resultDs, string name, Guid resultOid) : this(name, resultOid)
        {
            this.IgnorePreviousFormLocation = false;
            this.resultDs = resultDs;
        }

        public NameEditForm(ReportSettingsDS reportSettingsDs, string name, Guid reportSettingsOid) : this(name, reportSettingsOid)
        {
            this.reportSettingsDs = reportSettingsDs;
        }

        public NameEditForm(BrandDS brandDs, string name, Guid brandOid) : this(name, brandOid)
        {
            this.brandDs = brandDs;
        }

        /// <summary>
        /// this() runs first, so this explicit location replaces the cursor position.
        /// </summary>
        public NameEditForm(TintingDS tintingDsWithCan, string name, Guid canOid, Point location) : this(name, canOid)
        {
            this.dsWithCan = tintingDsWithCan;
            this.Location = location;
        }

        public NameEditForm(ColorantSetDS csDs, string name, Guid ingredientOid) : this(name, ingredientOid)
        {
            this.colorantSetDs = csDs;
        }

        public NameEditForm(IList<ProductTemplate> productTemplates, string name, Guid productTemplateOid) : this(name, productTemplateOid)
        {
            this.productTemplates = productTemplates;
        }

        public string NewName => this.name;

        /// <summary>
        /// Only the first non-null source is checked, in this order: sample, result, report
        /// settings, brand, can, colorant set, product templates. With no source, only the empty
        /// check applies.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.name = this.textEditName.Text.Trim();
            // The text is trimmed first, so a name of only whitespace is rejected too.
            if (this.name.Length == 0)
            {
                MessageBoxHelper.Instance.Information(Lit.GetLiteral("PLEASE_ENTER_A_NAME"));
                this.textEditName.Focus();
                return;
            }
            if (this.sampleDs != null)
            {
                // On a duplicate, the dialog stays open and focus returns to the text box.
                if (DataBrowserHelper.SampleNameAlreadyExist(this.sampleDs, this.name, this.objectOid))
                {
                    MessageBoxHelper.Instance.Information(Lit.GetLiteral("NAME_ALREADY_EXIST"));
                    this.textEditName.Focus();
                    return;
                }
            }
            else if (this.resultDs != null)
            {
                if (DataBrowserHelper.ResultNameAlreadyExist(this.resultDs, this.name, this.objectOid))
                {
                    MessageBoxHelper.Instance.Information(Lit.GetLiteral("NAME_ALREADY_EXIST"));
                    this.textEditName.Focus();
                    return;
                }
            }
            else if (this.reportSettingsDs != null)
            {
                if (DataBrowserHelper.ReportSettingsNameAlreadyExist(this.reportSettingsDs, this.name, this.objectOid))
                {
                    MessageBoxHelper.Instance.Information(Lit.GetLiteral("NAME_ALREADY_EXIST"));
                    this.textEditName.Focus();
                    return;
                }
            }
            else if (this.brandDs != null)
            {
                if (DataBrowserHelper.BrandNameAlreadyExist(this.brandDs, this.name, this.objectOid))
                {
                    MessageBoxHelper.Instance.Information(Lit.GetLiteral("NAME_ALREADY_EXIST"));
                    this.textEditName.Focus();
                    return;
                }
            }
            else if (this.dsWithCan != null)
            {
                if (DataBrowserHelper.CanNameAlreadyExist(this.dsWithCan, this.name, this.objectOid))
                {
                    MessageBoxHelper.Instance.Information(Lit.GetLiteral("NAME_ALREADY_EXIST"));
                    this.textEditName.Focus();
                    return;
                }
            }
            else if (this.colorantSetDs != null)
            {
                if (DataBrowserHelper.IngredientNameAlreadyExist(this.colorantSetDs, this.name, this.objectOid))
                {
                    MessageBoxHelper.Instance.Information(Lit.GetLiteral("NAME_ALREADY_EXIST"));
                    this.textEditName.Focus();
                    return;
                }
            }
            else if (this.productTemplates != null)
            {
                if (DataBrowserHelper.ProductTemplateNameAlreadyExist(this.productTemplates, this.name, this.objectOid))
                {
                    MessageBoxHelper.Instance.Information(Lit.GetLiteral("NAME_ALREADY_EXIST"));
                    this.textEditName.Focus();
                    return;
                }
            }

            this.name = this.textEditName.Text.Trim();

            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Null is how callers tell that the dialog was cancelled.
            this.name = null;
            this.Close();
        }

        private void NameEditForm_Load(object sender, EventArgs e)
        {
            // Sizes the form to the initial text plus 15 pixels, clamped to 295–800, with a fixed
            // height of 95. Example: text 100 wide gives 295, and text 900 wide gives 800.
            var textSize = System.Windows.Forms.TextRenderer.MeasureText(this.textEditName.EditValue.ToString(),
                this.textEditName.Font);
            var width = Math.Min(textSize.Width + 15, 800);
            width = Math.Max(width, 295);
            var newSize = new Size(width, 95);
            this.Size = newSize;
        }

        /// <summary>
        /// Enter triggers btnOK_Click through AcceptButton, and Escape triggers btnCancel_Click
        /// through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NameEditForm));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.textEditName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // textEditName
            // 
            resources.ApplyResources(this.textEditName, "textEditName");
            this.textEditName.Name = "textEditName";
            // 
            // NameEditForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.textEditName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "NameEditForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.NameEditForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
