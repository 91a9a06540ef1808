/*
 * Builds colormatch templates, which are represented by the Result entity, and attaches a
 * substrate to one. A template can be copied, derived from a colorant set, or created from a name,
 * colorant set id, sub-industry, thickness and contrast. That last form also takes either a
 * measurement recipe or full sets of calculation, formulation, combinatorics and expert-system
 * parameters together with template data.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Sample;

namespace Selratia.Domain.Interfaces.Factory
{
	/// <summary>
	/// The product type is Result, so the base contract works on Result rather than on a dedicated
	/// template type.
	/// </summary>
	public interface IColormatchTemplateFactory : IEntityFactoryBase<Result>
	{
		Result CreateEmpty(string name, System.Guid colorantSetOid, SubIndustryTypeSafe subIndustry, double thicknessInMm, double contrast);

		/// <summary>
		/// Returns void, so it changes the given template in place instead of returning a new one.
		/// </summary>
		void SetSubstrate(Result colormatchTemplate, Substrate substrate);

		Result Create(Result colormatchTemplate);
        Result Create(ColorantSet colorantSet);
        /// <summary>
        /// Supplies the measurement recipe in place of the individual parameter blocks of the next
        /// overload.
        /// </summary>
        Result Create(string name, System.Guid colorantSetOid, SubIndustryTypeSafe subIndustry, JobMeasurementRecipe jobMeasurementRecipe, double thicknessInMm, double contrast);
		/// <summary>
		/// The widest overload passes every parameter block and the template data explicitly.
		/// </summary>
		Result Create(string name, System.Guid colorantSetOid, SubIndustryTypeSafe subIndustry, CalculationParameters calculationParameters, FormulationParameters formulationParameters, CombinatoricsParameters combinatoricsParameters, ExpertSystemParameters expertSystemParameters, ColormatchTemplateData colormatchTemplateData, double thicknessInMm, double contrast);
    }
}
