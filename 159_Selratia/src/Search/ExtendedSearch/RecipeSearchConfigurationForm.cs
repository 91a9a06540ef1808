/*
 * Dialog that hosts the search configuration control. OK copies the control's values into
 * UserSettings and saves them. Cancel closes without copying anything.
 */
using System;
using System.Windows.Forms;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls.UI;
using Selratia.Images;

namespace Selratia.Search.ExtendedSearch
{
    public partial class RecipeSearchConfigurationForm : RootForm2
    {
        public RecipeSearchConfigurationForm()
        {
            this.InitializeComponent();
            this.Icon = ImageLoader.Instance.GetAdministrationIcon();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The values must be collected before Save, otherwise the old settings are written.
            this.recipeSearchConfigControl.CollectData();
            UserSettings.Instance.Save();
            this.Close();
        }
    }
}
