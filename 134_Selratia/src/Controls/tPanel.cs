/*
 * Concrete, instantiable form of the abstract panel, adding no behavior.
 */
namespace Selratia.Controls
{
    public class tPanel : TransPanel
    {
        public tPanel()
        {
        }
    }
}
