using System.Windows.Forms;

namespace Selratia.UI.GamutViewer3D
{
    public partial class ProgressBar : Form
    {
    }
}
