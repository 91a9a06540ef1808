/*
 * Carries the integer id of a changed recipe prediction.
 */
namespace Selratia.Domain.Events
{
    public class RecipePredictionChangedEventArgs
    {
        public  RecipePredictionChangedEventArgs(int id)
        {
            Id = id;
        }

        public  int Id { get; }
    }
}
