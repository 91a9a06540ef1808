/*
 * Marks a submit action. The args hold no data.
 */
namespace Selratia.Domain.Events
{
    public class SubmitEventArgs
    {
        public SubmitEventArgs()
        {
            
        }
    }
}
