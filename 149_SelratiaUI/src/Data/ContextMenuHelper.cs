/*
 * Declares an internal class in the data namespace that has no members.
 */
namespace Selratia.Ui.Data
{
    internal class ContextMenuHelper
    {
    }
}
