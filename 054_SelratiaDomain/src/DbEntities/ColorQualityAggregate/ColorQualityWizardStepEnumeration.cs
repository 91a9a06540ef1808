/*
 * Six steps of the color quality wizard, from job information to conditions.
 */
namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public enum ColorQualityWizardStepEnumeration
    {
        JobInformation,
        Limits,
        Display,
        Targets,
        Recipe,
        Conditions
    }
}
