/*
 * Converts an ink display type to InkDisplayTypeSafe; because of the null-conditional call, a null
 * parameters object hands null to FromEnumOrDefault.
 */
namespace Selratia.Domain.DomainMethods.JobAggregate;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

public static class FormulationParametersExtension
{
    extension(IFormulationParameters formulationParameters)
    {
        public InkDisplayTypeSafe GetInkDisplayTypeSafeOrDefault()
        {
           return InkDisplayTypeSafe.FromEnumOrDefault(formulationParameters?.GetInkDisplayTypeOrDefault());
        }
    }
}
