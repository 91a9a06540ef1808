/*
 * Fills a settings panel from the UserSettings singleton and writes the panel's values back to it.
 * On load, outside design mode, it hides and switches off the auto-correction options for users
 * without the auto-adjust permission. It then replaces the optimization choices with localized
 * items and copies the current settings into the editors through PropagateData. CollectData writes
 * the editor values back into UserSettings and does not save them. The hosting form calls it
 * before saving. The auto-correct checkbox enables or disables the two options that depend on it.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Windows.Forms;
using Selratia.Domain;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Constants = Selratia.Domain.Constants;

namespace Selratia.Search.ExtendedSearch
{
    public partial class RecipeSearchConfigurationControl : DevExpress.XtraEditors.XtraUserControl
    {
        public RecipeSearchConfigurationControl()
        {
            InitializeComponent();
        }

        private void UserSettingsControl_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                // Without the AutoAdjustAfterSearch permission, the whole auto-correction group is
                // hidden and its editors are set to off or from-template.
                if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.AutoAdjustAfterSearch))
                {
                    this.groupControlAutoCorrection.Visible = false;
                    this.checkEditAutoCorrect.Checked = false;
                    this.checkEditAutoFix.Checked = false;
                    this.radioGroupOptimization.EditValue = (int)Constants.OPTIMIZATION_TYPE.FROM_TEMPLATE;
                }
                Literals literals = Literals.Instance;
                // The items set up in the designer are replaced by items keyed on
                // OPTIMIZATION_TYPE values with localized captions. This makes EditValue match the
                // values exchanged with settings.
                this.radioGroupOptimization.Properties.Items.Clear();
                this.radioGroupOptimization.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                new DevExpress.XtraEditors.Controls.RadioGroupItem(Constants.OPTIMIZATION_TYPE.FROM_TEMPLATE, literals.GetLiteral("USE_SETTINGS_FROM_RECIPE")),
                                new DevExpress.XtraEditors.Controls.RadioGroupItem(Constants.OPTIMIZATION_TYPE.DELTAE_AND_CONTRAST, literals.GetLiteral("DELTA_E_AND_CONTRAST")),
                                new DevExpress.XtraEditors.Controls.RadioGroupItem(Constants.OPTIMIZATION_TYPE.DELTAE_ONLY, literals.GetLiteral("DELTA_E_ONLY"))});


            }
            this.PropagateData();
        }
        internal void PropagateData()
        {

            UserSettings settings = UserSettings.Instance;
            // Invariant culture keeps the number free of culture-specific separators, so
            // MaxRecords 500 shows as "500".
            this.comboBoxEditMaxRecords.Text = settings.MaxRecords.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.checkEditAutoCorrect.Checked = settings.AutoCorrect;
            this.checkEditAutoFix.Checked = settings.AutoFixIngredients;
            this.radioGroupOptimization.EditValue = settings.OptimizationType;
        }

        internal void CollectData()
        {
            UserSettings settings = UserSettings.Instance;
            // int.Parse throws FormatException when the combo text is not an integer.
            settings.MaxRecords = int.Parse(this.comboBoxEditMaxRecords.Text);
            settings.AutoCorrect = this.checkEditAutoCorrect.Checked;
            settings.AutoFixIngredients = this.checkEditAutoFix.Checked;
            settings.OptimizationType = (Constants.OPTIMIZATION_TYPE)this.radioGroupOptimization.EditValue;

        }

        private void checkEditAutoCorrect_CheckedChanged(object sender, EventArgs e)
        {
            // This also runs when PropagateData sets Checked, so the dependent editors follow the
            // loaded setting.
            this.checkEditAutoFix.Enabled = this.checkEditAutoCorrect.Checked;
            this.radioGroupOptimization.Enabled = this.checkEditAutoCorrect.Checked;
        }
    }
}
