/*
 * Builds the scientific-engine ingredient-set DTO from a matching ingredient set. It contains one
 * component per ingredient, plus a synthetic solvent component when any ingredient carries
 * solvent, along with unit flags, densities and per-ingredient concentration lists that point at
 * components by index. Index 0 is used as the binder and the solvent sits at the index equal to
 * the ingredient count, so GetComponents and GetToComponentConcentrations must keep the same
 * ordering.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Localization.Abstractions;
using static Selratia.Computation.Matching.Domain.MatchingIngredientSet;

namespace Selratia.Computation.Matching.Calculation;

public class IngredientSetDtoWrapper
{
    private readonly Poco2SePigmentWrapper? poco2SePigmentWrapper;

    public IngredientSetDtoWrapper(IPoco2SePigmentWrapper poco2SePigmentWrapper)
    {
        // The cast keeps only a concrete Poco2SePigmentWrapper, and any other implementation
        // leaves the field null.
        this.poco2SePigmentWrapper = poco2SePigmentWrapper as Poco2SePigmentWrapper;
    }

    public ColibriIngredientSetDto GetIngredientSetDto(MatchingIngredientSet ingredientSet, double dosage, bool isVolumetric, bool byVolume)
    {
        // The set's optical data must be gravimetric, while isVolumetric and byVolume only choose
        // the unit flags written into the DTO.
        if (ingredientSet.Volumetric) throw new ApplicationException("Optical data should always be gravimetric in an IngredientSetDto.");

        ColibriIngredientSetDto result = new (
            ingredientSet.ScientificEngineModel.ToPredictionModelDto(),
            (int)ingredientSet.ScientificEngineFormat,
            GetComponents(ingredientSet).ToList(),
            isVolumetric ? ScientificEngine.Abstractions.Unit.VOLUMETRIC : ScientificEngine.Abstractions.Unit.GRAVIMETRIC,
            byVolume ? ScientificEngine.Abstractions.Unit.VOLUMETRIC : ScientificEngine.Abstractions.Unit.GRAVIMETRIC,
            ingredientSet.MatchingIngredients.Select(i => i.Density).ToArray(),
            GetIngredients(ingredientSet, dosage, byVolume)
            );
        return result;
    }

    private List<ScientificEngine.Abstractions.IngredientDto> GetIngredients(MatchingIngredientSet ingredientSet, double dosage, bool byVolume)
    {
        Func<Ingredient, int, IEnumerable<ScientificEngine.Abstractions.ComponentConcentrationDto>> toComponentConcentrations;
        // When dosage differs from 100 by more than 1e-7, each ingredient gets an extra binder
        // entry of (100 − dosage) / dosage. For example, dosage 80 adds 20/80 = 0.25, and dosage
        // 100 adds nothing.
        if (Math.Abs(dosage - 100d) > 1e-7)
        {
            toComponentConcentrations = (ingredient, index) =>
                GetToComponentConcentrations(ingredientSet, dosage, byVolume, ingredient, index).Append(
                    new ScientificEngine.Abstractions.ComponentConcentrationDto(GetBinderIndex(), (100d - dosage) / dosage)
                ).ToList();
        }
        else
        {
            toComponentConcentrations = (ingredient, index) =>
                GetToComponentConcentrations(ingredientSet, dosage, byVolume, ingredient, index);
        }

        // The index passed on is the ingredient's position in MatchingIngredients, which equals
        // its component position because GetComponents enumerates the same list in the same order.
        return [.. ingredientSet.MatchingIngredients.Select((ingredient, index) => new ScientificEngine.Abstractions.IngredientDto(ingredient.Oid, [.. toComponentConcentrations(ingredient, index)]))];
    }

    /// <summary>
    /// The solvent borrows optical data, effect, strength and opacity from the given binder, and
    /// sets fixed density 1, concentration 100, and zero binder and solvent fractions.
    /// </summary>
    private static Ingredient CreateSolvent(Ingredient binder)
    {
        return new Ingredient
        {
            Oid = INGREDIENT_GUID.SOLVENT_OID,
            Name = LiteralsResx.SOLVENT,
            OpticalData = binder.OpticalData,
            IngredientType = Specify.Domain.Models.ColorantSetAggregate.IngredientType.Solvent,
            Effect = binder.Effect,
            ColorGroup = Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Cyan,
            Strength = binder.Strength,
            ExpertKeys = [],
            Density = 1,
            BindConc = 0,
            Conc = 100,
            IsOpaqueBinder = binder.IsOpaqueBinder,
            SolventFraction = 0
        };
    }

    private List<ColibriComponentDto> GetComponents(MatchingIngredientSet ingredientSet)
    {
        IEnumerable<Ingredient> allIngredients;
        // The solvent component is appended only when some ingredient has a positive
        // SolventFraction, and it lands after all ingredients, at the index GetSolventIndex
        // returns; it is built from the first ingredient.
        if (!ingredientSet.MatchingIngredients.Any(HasSolvent))
            allIngredients = ingredientSet.MatchingIngredients;
        else
            allIngredients = ingredientSet.MatchingIngredients.Append(CreateSolvent(ingredientSet.MatchingIngredients.First()));
        var result = allIngredients.Select((ingredient, index) =>
        {
            if (ingredient is null) throw new ApplicationException("Ingredient can't be null!");
            // The index given to the pigment wrapper is the component index, so the appended
            // solvent gets the ingredient count.
            var pigment1 = poco2SePigmentWrapper!.GetPigmentConfigDto(ingredientSet, ingredient, index);
            // An ingredient without optical data stops the whole build with a
            // ScientificEngineException carrying code 0.
            if (ingredient.OpticalData == null)
                throw new ScientificEngineException(0, $"No optical data available for {ingredient.Name}!", 0);
            var pigment = new ScientificEngine.Abstractions.ComponentDto(pigment1, ingredient.OpticalData.ToDto(ingredient.Strength));
            return new ColibriComponentDto(pigment.config, new ColibriPigmentOpticalDataDto(
                pigment.optical_data, ingredient.OpticalData.BandpassCorrected)
                );
        });
        // ToList runs the lazy projection here, so missing-ingredient and missing-data exceptions
        // surface inside GetComponents.
        return result.ToList();

        static bool HasSolvent(Ingredient i) => i.SolventFraction > 0;
    }

    private IEnumerable<ScientificEngine.Abstractions.ComponentConcentrationDto> GetToComponentConcentrations(MatchingIngredientSet ingredientSet, double dosage, bool byVolume, Ingredient ingredient, int index)
    {
        // The main entry always points at the ingredient's own component. Secondary binder and
        // solvent entries follow only for positive factors, because a null factor fails the
        // pattern and is skipped.
        yield return new(index, ingredientSet.GetMainComponentAmountFactor(ingredient, byVolume));
        var secondayBinderAmountFactor = ingredientSet.GetSecondaryBinderAmountFactor(ingredient, byVolume);
        if (secondayBinderAmountFactor is > 0) yield return new(GetBinderIndex(), secondayBinderAmountFactor.GetValueOrDefault());

        var solventAmountFactor = ingredientSet.GetSolventAmountFactor(ingredient);
        if (solventAmountFactor is > 0) yield return new(GetSolventIndex(ingredientSet), solventAmountFactor.GetValueOrDefault());
    }

    /// <summary>
    /// The binder is always component 0.
    /// </summary>
    private int GetBinderIndex() => 0;

    /// <summary>
    /// The index just past the last ingredient is where GetComponents appends the solvent.
    /// </summary>
    private int GetSolventIndex(MatchingIngredientSet ingredientSet) => ingredientSet.MatchingIngredients.Count;
}
