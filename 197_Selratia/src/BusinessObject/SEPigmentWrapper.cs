/*
 * Builds the pigment lists that the matching engine receives for a colorant set. Every method
 * first asks the injected ingredient-set factory for pigment rows, using the first row of the
 * target spectrum condition. That value is null when there is no target condition or it has no
 * rows. The combinatorics and correction paths then bundle those rows with their parameters into a
 * PigmentWrapperContainer, which the POCO converter turns into full pigment DTOs. The basic path
 * converts the rows directly. The only state is the two collaborators supplied by the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;

namespace Selratia.BusinessObject;

public class SEPigmentWrapper
{
    private Poco2SePigmentWrapper poco2SePigmentWrapper;
    private readonly DsMatchingIngredientSetFactory dsMatchingIngredientSetFactory;

    public SEPigmentWrapper(Poco2SePigmentWrapper poco2SePigmentWrapper, DsMatchingIngredientSetFactory dsMatchingIngredientSetFactory)
    {
        this.poco2SePigmentWrapper = poco2SePigmentWrapper;
        this.dsMatchingIngredientSetFactory = dsMatchingIngredientSetFactory;
    }

    /// <summary>
    /// Only the first formulation parameter row reaches the container, or null when there is none.
    /// The expert system parameters go to the container and not to the factory.
    /// </summary>
    public List<ColibriPigmentDto> GetPigmentsForCombinatorics(
        ColorantSetBO colorantset, 
        CombinatoricsParametersBO combinatoricsParameters, 
        FormulationParametersBO formulationParametersBo, 
        ExpertSystemParametersBO expertSystemParameters,
        ScientificEngineModel scientificEngineModel, 
        bool volumetric,
        RECIPE_WIZARD_MODE recipeWizardMode)
    {
        var pigmentRows = dsMatchingIngredientSetFactory.CreateForCombinatorics(
            colorantset,
            combinatoricsParameters,
            formulationParametersBo,
            scientificEngineModel,
            volumetric,
            colorantset.GetTargetSprectrumCondition()?.SpectrumConditions.FirstOrDefault());

        var pigmentWrapperContainer = new PigmentWrapperContainer(
            pigmentRows,
            combinatoricsParameters,
            formulationParametersBo.FormulationParameter.FirstOrDefault(),
            expertSystemParameters,
            recipeWizardMode);

        return poco2SePigmentWrapper.GetSePigmentDtos(pigmentWrapperContainer);
    }

    /// <summary>
    /// Same flow as the combinatorics path, except that the factory also receives the physical
    /// samples, so the pigment rows are built for correcting an existing sample.
    /// </summary>
    public List<ColibriPigmentDto> GetPigmentsForCorrection(ColorantSetBO colorantset, CombinatoricsParametersBO combinatoricsParameters, 
        FormulationParametersBO formulationParameters, ExpertSystemParametersBO expertSystemParameters, 
        SampleDS physicalSamples, ScientificEngineModel scientificEngineModel, bool volumetric, RECIPE_WIZARD_MODE recipeWizardMode)
    {
        var pigmentRows = dsMatchingIngredientSetFactory.CreateForCorrection(
            colorantset, 
            combinatoricsParameters, 
            formulationParameters, 
            physicalSamples, 
            scientificEngineModel, 
            volumetric, 
            colorantset.GetTargetSprectrumCondition()?.SpectrumConditions.FirstOrDefault());

        var pigmentWrapperContainer = new PigmentWrapperContainer(
            pigmentRows,
            combinatoricsParameters,
            formulationParameters.FormulationParameter.FirstOrDefault(),
            expertSystemParameters,
            recipeWizardMode);

        return poco2SePigmentWrapper.GetSePigmentDtos(pigmentWrapperContainer);
    }

    /// <summary>
    /// No container and no combinatorics or expert parameters are involved, so the result carries
    /// only the basic pigment data. A null targetSpectrumConditions reaches the factory as a null
    /// condition row.
    /// </summary>
    public List<ColibriBasicPigmentDto> GetBasicPigments(ColorantSetBO colorantset, SpectrumConditionsDS targetSpectrumConditions, 
        ScientificEngineModel scientificEngineModel, bool volumetric)
    {
        var pigmentRows = dsMatchingIngredientSetFactory.Create(colorantset, scientificEngineModel, volumetric, 
            targetSpectrumConditions?.SpectrumConditions.FirstOrDefault());
        
        return poco2SePigmentWrapper.GetBasicPigmentDtos(pigmentRows);
    }
}
