/*
 * Holds five text editors for standard name, standard ID, brand, master name and master ID. Each
 * one is handed out as the control itself, so callers read or set its text directly. The panel has
 * no logic of its own beyond designer setup.
 */
namespace Selratia.QC.QCReport
{
    public partial class StandardFilterPanel : DevExpress.XtraEditors.XtraUserControl
    {
        public StandardFilterPanel()
        {
            InitializeComponent();
        }

        public DevExpress.XtraEditors.TextEdit TextEditStandardName
        {
            get
            {
                return textEditStandardName;
            }
        }

        public DevExpress.XtraEditors.TextEdit TextEditStandardId
        {
            get
            {
                return textEditStandardId;
            }
        }

        public DevExpress.XtraEditors.TextEdit TextEditBrand
        {
            get
            {
                return textEditBrand;
            }
        }

        public DevExpress.XtraEditors.TextEdit TextEditMasterName
        {
            get
            {
                return textEditMasterName;
            }
        }

        public DevExpress.XtraEditors.TextEdit TextEditMasterId
        {
            get
            {
                return textEditMasterId;
            }
        }
    }
}
