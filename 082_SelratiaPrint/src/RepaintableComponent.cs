/*
 * Declares an internal class that has no members and no behavior.
 */
namespace Selratia.Print;
using System.Windows.Forms;

class RepaintableComponent {
}
