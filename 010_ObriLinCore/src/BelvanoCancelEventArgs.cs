/*
 * A plain argument type whose public Cancel flag handlers can set.
 */
namespace ObriLin.Core
{
    public class RamphastosCancelEventArgs
    {
        public bool Cancel;
    }
}
