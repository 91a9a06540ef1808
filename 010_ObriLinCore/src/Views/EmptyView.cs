/*
 * Fixed template that renders one empty div element.
 */
using ObriLin.Core.Templating;

namespace ObriLin.Core.Views
{
    public class EmptyView : ManualTemplate
    {
        public EmptyView()
        {
            Template = "<div></div>";
        }
    }
}
