/*
 * Builds ColorantSet aggregates, either blank or as deep copies of an existing set. Both
 * CreateEmpty overloads and Copy go through InternalCreate, which takes an entity from the base
 * factory, assigns every scalar setting and forces Status to false. Copy also rebuilds the child
 * graph through the injected ingredient, expert group, expert option and expert key factories. It
 * then rewires the ingredients' expert key links so they share the key instances held under the
 * new set's groups. CreateEmpty stamps creation and modification with one UTC reading, while Copy
 * carries the source's dates across.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Concurrent;

namespace Selratia.Biz.Factories.ColorantSetAggregate
{
    public class ColorantSetFactory : EntityFactoryBase<ColorantSet>, IColorantSetFactory
    {
        /// <summary>
        /// The four child factories are used only by Copy, and dateTimeAdapter is read only by the
        /// name-based CreateEmpty to timestamp new sets.
        /// </summary>
        private readonly IIngredientFactory ingredientFactory;
        private readonly IExpertGroupFactory expertGroupFactory;
        private readonly IExpertOptionFactory expertOptionFactory;
        private readonly IExpertKeyFactory expertKeyFactory;
        private readonly IDateTimeAdapter dateTimeAdapter;

        public ColorantSetFactory(
            IIngredientFactory ingredientFactory,
            IExpertGroupFactory expertGroupFactory,
            IExpertOptionFactory expertOptionFactory,
            IExpertKeyFactory expertKeyFactory,
            IDateTimeAdapter dateTimeAdapter)
        {
            this.ingredientFactory = ingredientFactory;
            this.expertGroupFactory = expertGroupFactory;
            this.expertOptionFactory = expertOptionFactory;
            this.expertKeyFactory = expertKeyFactory;
            this.dateTimeAdapter = dateTimeAdapter;
        }

        /// <summary>
        /// Returns a bare entity straight from the base factory without going through
        /// InternalCreate, so there is no name check and none of the fields InternalCreate assigns
        /// are set.
        /// </summary>
        public ColorantSet CreateColorantSet()
        {
            return Create();
        }

        /// <summary>
        /// Deep copy that keeps the source's Oid and dates; a null source throws at the argument
        /// check before anything is read.
        /// </summary>
        public ColorantSet Copy(IReadOnlyColorantSet colorantSet)
        {
            Check.ArgumentNullCheck(colorantSet, nameof(colorantSet), nameof(Copy));

            var name = colorantSet.Name;
            var formulationType = colorantSet.GetFormulationTypeOrDefault().TypeEnum;
            // The local subIndustry holds the industry GUID and industry holds the sub-industry
            // GUID. Passed in that order, they land in InternalCreate's industryOid and
            // subIndustryOid respectively.
            var subIndustry = colorantSet.GetSubIndustryOrDefault().Industry().IndustryGuid;
            var industry = colorantSet.GetSubIndustryOrDefault().SubIndustryGuid;
            var folderOid = colorantSet.FolderOid;
            // A missing DefaultThickness becomes 0 here, whereas the preview-based CreateEmpty
            // uses -1. CreationDate and ModificationDate come from the source rather than the
            // clock.
            var newColorantSet = InternalCreate(name, formulationType, subIndustry, industry, folderOid, colorantSet.DefaultThickness ?? 0, colorantSet.DefaultThicknessUnitClass.UnitEnum, colorantSet.IsWorkingWithDefaultBlack(), colorantSet.IsWorkingWithDefaultWhite(), colorantSet.GetHasSolvent(), colorantSet.HasTechnicalBinder, colorantSet.GetHasViscosity(), colorantSet.GetInkDisplayTypeOrDefault().EnumType, colorantSet.SolventName, colorantSet.TechnicalBinderName, colorantSet.TopcoatThickness, colorantSet.DefaultTiter, colorantSet.GetDefaultViscosityUnit()?.Unit, colorantSet.Info, colorantSet.Memo,
                colorantSet.IsOpaque, colorantSet.IsTransparent, colorantSet.TranslationCode, colorantSet.SortOrder, colorantSet.Abbreviation, colorantSet.MinThickness, colorantSet.MaxThickness, colorantSet.ThicknessStep, colorantSet.GetOptDatMode(), colorantSet.UsDefaultThicknessUnitClass?.UnitEnum, colorantSet.GetDefaultViscosity(), colorantSet.GetInkCalibrationSampleInputTypeOrDefault()?.TypeEnum, colorantSet.CreationDate, colorantSet.ModificationDate);

            // Overwrites whatever Oid the base Create gave the entity with the source's, so the
            // copy carries the original identity.
            newColorantSet.Oid = colorantSet.Oid;

            // Each ingredient is copied by the ingredient factory and linked to the new set, and
            // the link's Recommended flag is taken from the source link.
            foreach (var item in colorantSet.GetColorantSetIngredients())
            {
                var newIngredient = ingredientFactory.Copy(item.GetIngredient());
                var colorantSetIngredientLink = newColorantSet.AddIngredient(newIngredient);
                colorantSetIngredientLink.Recommended = item.Recommended;
            }

            // Groups, their options and the options' keys are copied level by level, and each
            // child is attached to its freshly copied parent so the nesting mirrors the source.
            foreach (var bEg in colorantSet.GetExpertGroups())
            {
                var newExpertGroup = expertGroupFactory.Copy(bEg);
                newColorantSet.AddExpertGroup(newExpertGroup);

                foreach (var bEo in bEg.GetExpertOptions())
                {
                    var newExpertOption = expertOptionFactory.Copy(bEo);
                    newExpertGroup.AddExpertOption(newExpertOption);

                    foreach (var bEk in bEo.GetExpertKeys())
                    {
                        var newExpertKey = expertKeyFactory.Copy(bEk);
                        newExpertOption.AddExpertKey(newExpertKey);
                    }
                }
            }

            // Maps each expert key Oid to the key instance now reachable through the copied
            // groups. TryAdd keeps the first instance it meets, so a later key with the same Oid
            // is ignored, and links without an ExpertKeyOid are skipped.
            var keyMapping = new ConcurrentDictionary<Guid, ExpertKey>();
            foreach (var cses in newColorantSet.ColorantSetExpertGroup)
            {
                foreach (var seg in cses.ExpertGroup.ExpertGroup_ExpertOption)
                {
                    foreach (var seo in seg.ExpertOption.ExpertOption_ExpertKey)
                    {
                        if (seo.ExpertKeyOid.HasValue)
                        {
                            keyMapping.TryAdd(seo.ExpertKeyOid.Value, seo.ExpertKey);
                        }
                    }
                }
            }
            // Points each ingredient's expert key link at the mapped instance, so in the copy the
            // ingredients and expert options share one object per key Oid. A link with no Oid, or
            // with an Oid not found under any group, keeps whatever ExpertKey the ingredient copy
            // gave it.
            foreach (var css in newColorantSet.ColorantSetIngredient)
            {
                foreach (var ik in css.Ingredient.Ingredient_ExpertKey)
                {
                    if (ik.ExpertKeyOid.HasValue && keyMapping.TryGetValue(ik.ExpertKeyOid.Value, out var ex))
                    {
                        ik.ExpertKey = ex;
                    }
                }
            }
            return newColorantSet;
        }

        /// <summary>
        /// Builds a blank set from a preview's name, folder, sub-industry, thickness, viscosity and
        /// text settings plus the caller's flags, then delegates to the name-based overload. A null
        /// FolderOid becomes Guid.Empty and a null DefaultThickness becomes -1. When inkInputType
        /// is not given, it falls back to the preview's own calibration input type.
        /// </summary>
        public ColorantSet CreateEmpty(IColorantSetPreview colorantSetPreview, FormulationTypeSafe formulationType, bool workWithDefaultBlack, bool workWithDefaultWhite, bool hasSolvent, bool hasTechnicalBinder, bool hasViscosity, double topCoatThickness = 0, double defaultTiter = 0, bool? isOpaque = null, bool? isTransparent = null, int? translationCode = null, int? sortOrder = null, OptDatGraVolMode optDatGraVolMode = null, THICKNESS_UNIT? usDefaultThicknessUnit = null, InkCalibrationSampleInputTypeEnum? inkInputType = null)
        {
            Check.ArgumentNullCheck(colorantSetPreview, nameof(colorantSetPreview), nameof(CreateEmpty));

            return CreateEmpty(
            colorantSetPreview.Name,
            formulationType,
            colorantSetPreview.GetSubIndustryOrDefault(),
            colorantSetPreview.FolderOid ?? Guid.Empty,
            colorantSetPreview.DefaultThickness ?? -1,
                colorantSetPreview.DefaultThicknessUnitClass.UnitEnum,
            workWithDefaultBlack,
            workWithDefaultWhite,
            hasSolvent,
            hasTechnicalBinder,
            hasViscosity,
            colorantSetPreview.GetInkDisplayType(),
            colorantSetPreview.SolventName,
            colorantSetPreview.TechnicalBinderName,
            topCoatThickness,
            defaultTiter,
            colorantSetPreview.GetDefaultViscosityUnit().Unit,
            colorantSetPreview.Info,
            colorantSetPreview.Memo,
            isOpaque,
            isTransparent,
            translationCode,
            sortOrder,
            colorantSetPreview.Abbreviation,
            colorantSetPreview.MinThickness,
            colorantSetPreview.MaxThickness,
            colorantSetPreview.ThicknessStep,
            optDatGraVolMode,
            usDefaultThicknessUnit,
            colorantSetPreview.GetDefaultViscosity(),
            inkInputType ?? colorantSetPreview.GetInkCalibrationSampleInputTypeOrDefault().TypeEnum);
        }

        /// <summary>
        /// Creates a blank set, and both dates get the same single UtcNow reading so creation and
        /// modification match exactly. A null subIndustry, or one whose Industry() is null, yields
        /// Guid.Empty for the missing GUID, and a null inkInputType becomes
        /// InkCalibrationSampleInputType.Default().
        /// </summary>
        public ColorantSet CreateEmpty(string name, FormulationTypeSafe formulationType, SubIndustryTypeSafe subIndustry, Guid folderOid, double defaultThicknessInMillimeter, THICKNESS_UNIT defaultThicknessUnit, bool workWithDefaultBlack, bool workWithDefaultWhite, bool hasSolvent, bool hasTechnicalBinder, bool hasViscosity, INK_DISPLAY_TYPE? inkDisplayType = null, string solventName = null, string technicalBinderName = null, double topcoatThickness = 0, double defaultTiter = 0, VISCOSITY_UNIT? defaultViscosityUnit = null, string info = null, string memo = null, bool? isOpaque = null, bool? isTransparent = null, int? translationCode = null, int? sortOrder = null, string abbreviation = null, double? minThicknessInMillimeter = null, double? maxThicknessInMillimeter = null, double? thicknessStepSizeInMillimeter = null, OptDatGraVolMode optDatGraVolMode = null, THICKNESS_UNIT? usDefaultThicknessUnit = null, double? defaultViscosityInUserUnits = null, InkCalibrationSampleInputTypeEnum? inkInputType = null)
        {            
            // Only formulationType is checked here; a null name is rejected later inside
            // InternalCreate, before any entity is created.
            Check.ArgumentNullCheck(formulationType, nameof(formulationType), nameof(CreateEmpty));
            var date = dateTimeAdapter.UtcNow;

            return InternalCreate(
                name,
                formulationType.TypeEnum,
                subIndustry?.Industry()?.IndustryGuid ?? Guid.Empty,
                subIndustry?.SubIndustryGuid ?? Guid.Empty,
                folderOid,
                defaultThicknessInMillimeter,
                defaultThicknessUnit,
                workWithDefaultBlack,
                workWithDefaultWhite,
                hasSolvent,
                hasTechnicalBinder,
                hasViscosity,
                inkDisplayType,
                solventName,
                technicalBinderName,
                topcoatThickness,
                defaultTiter,
                defaultViscosityUnit,
                info,
                memo,
                isOpaque,
                isTransparent,
                translationCode,
                sortOrder,
                abbreviation,
                minThicknessInMillimeter,
                maxThicknessInMillimeter,
                thicknessStepSizeInMillimeter,
                optDatGraVolMode,
                usDefaultThicknessUnit,
                defaultViscosityInUserUnits,
                inkInputType ?? InkCalibrationSampleInputType.Default().TypeEnum,
                date,
                date);
        }

        /// <summary>
        /// Shared creation path for Copy and both CreateEmpty overloads. A null name throws before
        /// Create is called. Every other argument, null included, is assigned as given, and the
        /// OptDat mode is applied through SetOptDatMode rather than a property.
        /// </summary>
        private ColorantSet InternalCreate(string name, FORMULATION_TYPE formulationType, Guid industryOid, Guid subIndustryOid, Guid? folderOid, double? defaultThicknessInMillimeter, THICKNESS_UNIT? defaultThicknessUnit, bool? workWithDefaultBlack, bool? workWithDefaultWhite, bool? hasSolvent, bool? hasTechnicalBinder, bool? hasViscosity, INK_DISPLAY_TYPE? inkDisplayType, string solventName, string technicalBinderName, double? topcoatThickness, double? defaultTiter, VISCOSITY_UNIT? defaultViscosityUnit, string info, string memo, bool? isOpaque, bool? isTransparent, int? translationCode, int? sortOrder, string abbreviation, double? minThicknessInMillimeter, double? maxThicknessInMillimeter, double? thicknessStepSizeInMillimeter, OptDatGraVolMode optDatGraVolMode, THICKNESS_UNIT? usDefaultThicknessUnit, double? defaultViscosityInUserUnits, InkCalibrationSampleInputTypeEnum? inkInputType, DateTime? creationDate, DateTime? modificationDate)
        {
            Check.ArgumentNullCheck(name, nameof(name), nameof(InternalCreate));

            var newColorantSet = Create();
            newColorantSet.Name = name;
            newColorantSet.DefaultFormulationType = formulationType;
            newColorantSet.DefaultInkDisplayType = inkDisplayType;
            newColorantSet.DefaultThickness = defaultThicknessInMillimeter;
            newColorantSet.DefaultThicknessUnit = defaultThicknessUnit;
            newColorantSet.UsDefaultThicknessUnit = usDefaultThicknessUnit;
            newColorantSet.DefaultTiter = defaultTiter;
            newColorantSet.DefaultViscosityUnit = defaultViscosityUnit;
            newColorantSet.FolderOid = folderOid;
            newColorantSet.HasTechnicalBinder = hasTechnicalBinder;
            newColorantSet.HasViscosity = hasViscosity;
            newColorantSet.IndustryOid = industryOid;
            newColorantSet.SubIndustryOid = subIndustryOid;
            newColorantSet.Info = info;
            newColorantSet.Memo = memo;
            newColorantSet.IsOpaque = isOpaque;
            newColorantSet.IsTransparent = isTransparent;
            newColorantSet.SolventName = solventName;
            newColorantSet.TechnicalBinderName = technicalBinderName;
            // Status is set to false on every new or copied set; the source's status is never
            // passed in.
            newColorantSet.Status = false;
            newColorantSet.TopcoatThickness = topcoatThickness;
            newColorantSet.HasSolvent = hasSolvent;
            newColorantSet.TranslationCode = translationCode;
            newColorantSet.SortOrder = sortOrder;
            newColorantSet.WorkWithDefaultBlack = workWithDefaultBlack;
            newColorantSet.WorkWithDefaultWhite = workWithDefaultWhite;
            newColorantSet.Abbreviation = abbreviation;
            newColorantSet.MinThickness = minThicknessInMillimeter;
            newColorantSet.MaxThickness = maxThicknessInMillimeter;
            newColorantSet.ThicknessStep = thicknessStepSizeInMillimeter;
            newColorantSet.SetOptDatMode(optDatGraVolMode);
            newColorantSet.DefaultViscosity = defaultViscosityInUserUnits;
            newColorantSet.InkInputType = inkInputType;
            newColorantSet.CreationDate = creationDate;
            newColorantSet.ModificationDate = modificationDate;
            return newColorantSet;
        }
    }
}
