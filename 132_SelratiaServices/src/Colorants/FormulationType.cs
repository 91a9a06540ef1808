/*
 * Holds a FORMULATION_TYPE and renders it as text through FormulationTypeSafe's long display name.
 */
using Selratia.Domain.Constants;

namespace Selratia.Services.Colorants
{
    public class FormulationType
    {
        public FormulationType(FORMULATION_TYPE unit)
        {
            Unit = unit;
        }

        public FORMULATION_TYPE Unit { get; }
        public override string ToString() => GetFormulationType(Unit);
        /// <summary>
        /// Formats whichever value is passed rather than Unit; ToString passes Unit.
        /// </summary>
        public string GetFormulationType(FORMULATION_TYPE unit)
        {
          return FormulationTypeSafe.FromEnumOrDefault(unit).LongDisplayName;
        }
        
    }
}
