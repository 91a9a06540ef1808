/*
 * Carries the changed ThicknessDefinition. Unlike ResultLoadedEventArgs, the constructor stores it
 * without a null check.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Events 
{
    public class ThicknessDefinitionChangedEventArgs
    {
        public  ThicknessDefinitionChangedEventArgs(ThicknessDefinition thicknessDefinition)
        {
            ThicknessDefinition = thicknessDefinition;
        }

        public  ThicknessDefinition ThicknessDefinition { get; }
    }
}
