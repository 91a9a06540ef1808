/*
 * Gives access to named UI settings in the UISettings table. Each property creates its setting
 * with a default value on first access, and then returns it through a key lookup.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selratia.Biz.Datasets;
using System.Windows.Forms;
using DevExpress.XtraEditors;

#pragma warning disable

namespace Selratia.BusinessObject
{
	//-------------------------- UISettingsSet ---------------------------

    public class UISettingsSet : BaseSet<
        UIFormsDS,
        UIFormsDS.UISettingsDataTable,
        UIFormsDS.UISettingsRow,
        UISettingsSet,
        UISettings>
    {
        #region constructor

        private UISettingsSet() 
        { 
        }

        internal UISettingsSet(UIFormsDS.UISettingsDataTable UISettingsDataTable, UIFormsBO parentBO)
            : base(UISettingsDataTable, parentBO)
        {
        }
        #endregion

        #region configuration settings creation

        public UISettings ExtendedSearchSavePath
        {
            get
            {
                // On first access, the user's Documents folder is stored as the default value.
                if (this.Instance("ExtendedSearchSavePath") == null)
                {
                    string ExtendedSearchSavePath = Environment.GetFolderPath (Environment.SpecialFolder.MyDocuments);
                    // The new object is not kept; the getter relies on the second lookup by the
                    // same key to return the stored setting.
                    new UISettings("ExtendedSearchSavePath", ExtendedSearchSavePath, this);
                }
                return this.Instance("ExtendedSearchSavePath");
            }
        }

        public UISettings SaveRecipeFormOpenEditorFlag
        {
            get
            {
                if (this.Instance("SaveRecipeFormOpenEditorFlag") == null)
                {
                    // The flag is stored as the text "false", not as a bool; callers must parse
                    // Value.
                    new UISettings("SaveRecipeFormOpenEditorFlag", "false", this);
                }
                return this.Instance("SaveRecipeFormOpenEditorFlag");
            }
        }

        #endregion
    }
}
