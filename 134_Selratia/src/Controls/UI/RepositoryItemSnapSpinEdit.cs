/*
 * Registers the SnapSpinEdit editor with the DevExpress editor registry, pairing the SnapSpinEdit
 * control with this repository item and the stock button-edit view info and painter. The static
 * constructor runs Register when the type is first used, and the UserRepositoryItem attribute
 * names the same method, so the editor can be found under the name "SnapSpinEdit".
 */
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Frames;
using DevExpress.Utils.Gesture;
using DevExpress.Utils.Extensions;

using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace Selratia.Controls.UI
{
    [UserRepositoryItem("Register")]
	public class RepositoryItemSnapSpinEdit : RepositoryItemSpinEdit
    {
        internal const string EditorName = "SnapSpinEdit";

        static RepositoryItemSnapSpinEdit()
        {
            Register();
        }

        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName, typeof(SnapSpinEdit),
                typeof(RepositoryItemSnapSpinEdit), typeof(ButtonEditViewInfo), new ButtonEditPainter(), true, null));
        }

        [System.ComponentModel.Browsable(false)]
        public override string EditorTypeName
        {
            // Must return the same name that Register adds, so that the framework can map this
            // repository item back to its registered editor class.
            get { return EditorName; }
        }

        public RepositoryItemSnapSpinEdit()
        {
        }
    }    
}
