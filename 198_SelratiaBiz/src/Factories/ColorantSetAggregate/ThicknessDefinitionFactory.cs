/*
 * Builds ThicknessDefinition entities for colorant sets, filling each one through a single private
 * Create overload that starts from the base factory's blank entity, sets every field and stamps
 * the current user's id from the claims principal. The public creators differ only in the values
 * they pass: a placeholder with an empty Oid, one from ink-formulation data, one tied to a
 * colorant set preview, or a series stepped between a preview's minimum and maximum thickness.
 * Unless a caller overrides it, each definition starts in Relative mode with Undefined state,
 * relative thickness 1, the default speed unit, and no speed or anilox roller.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System.Collections.Generic;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using System;
using System.Globalization;

namespace Selratia.Biz.Factories.ColorantSetAggregate
{
    public class ThicknessDefinitionFactory : EntityFactoryBase<ThicknessDefinition>, IThicknessDefinitionFactory
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IDateTimeAdapter dateTimeAdapter;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        public ThicknessDefinitionFactory(IDateTimeAdapter dateTimeAdapter, IColibriLoggerSingleton logger, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            this.dateTimeAdapter = dateTimeAdapter;
            this.logger = logger;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        /// <summary>
        /// Placeholder with empty strings, a Guid.Empty colorant set and Unknown print process; its
        /// creation date is still the current UTC time.
        /// </summary>
        public ThicknessDefinition CreateEmpty()
        {

            var thicknessDefinition = Create(
                "",
                "",
                "",
                Guid.Empty,
                null,
                Selratia.Domain.Constants.PrintProcess.Unknown,
                dateTimeAdapter.UtcNow,
                ThicknessUnit.Default(),
                1,
                Selratia.Domain.Constants.SpeedUnit.Default(),
                null,
                Selratia.Domain.Constants.ThicknessDefinitionMode.Relative,
                "",
                "",
                Selratia.Domain.Constants.ThicknessDefinitionState.Undefined
                );

            // Overwrites whatever Oid the base Create() assigned, so the placeholder's own
            // identity is Guid.Empty too.
            thicknessDefinition.Oid = Guid.Empty;
            return thicknessDefinition;
        }

        public ThicknessDefinition CreateFromInkFormulation(
            string name,
            string info,
            DateTime creationDate,
            PrintProcess printProcess,
            double? relativeThickness)
        {
            // The name doubles as the Id, and the colorant set Oid is a freshly generated
            // sequential Guid rather than that of an existing set; a null relativeThickness falls
            // back to 1.
            return Create(
                name,
                name,
                info,
                SequentialGuidCreator.NewGuid(),
                null,
                printProcess,
                creationDate,
                ThicknessUnit.Default(),
                (relativeThickness ?? 1),
                Selratia.Domain.Constants.SpeedUnit.Default(),
                null,
                Selratia.Domain.Constants.ThicknessDefinitionMode.Relative,
                "",
                "",
                Selratia.Domain.Constants.ThicknessDefinitionState.Undefined
                );
        }


        public ThicknessDefinition Create(string name, ICommonColorantSetPreview colorantSetPreview)
        {
            Check.ArgumentNullCheck(colorantSetPreview, "colorantSetPreview", "Create");

            // Print process stays null unless the preview has a SubIndustryOid, from which it is
            // derived.
            PrintProcess prinProcess = null;
            if (colorantSetPreview.SubIndustryOid != null)
            {
                prinProcess = PrintProcess.FromSubIndustryOid(colorantSetPreview.SubIndustryOid.Value);
            }


            // Links the definition to the preview's Oid and uses its default thickness unit, or
            // ThicknessUnit.Default() when that is null.
            var thicknessDefinition = Create(
                name,
                "",
                "",
                colorantSetPreview.Oid,
                null,
                prinProcess,
                dateTimeAdapter.UtcNow,
                colorantSetPreview.DefaultThicknessUnitClass ?? ThicknessUnit.Default(),
                1,
                Selratia.Domain.Constants.SpeedUnit.Default(),
                null,
                Selratia.Domain.Constants.ThicknessDefinitionMode.Relative,
                "",
                "",
                Selratia.Domain.Constants.ThicknessDefinitionState.Undefined
                );

            logger.DebugFormat("Created ThicknessDefinition '{0}' for ColorantSet '{1}'.", name, colorantSetPreview.Name);
            return thicknessDefinition;
        }

        public List<ThicknessDefinition> CreateRange(IColorantSetPreview colorantSetPreview)
        {
            Check.ArgumentNullCheck(colorantSetPreview, "colorantSetPreview", "CreateRange");

            var result = new List<ThicknessDefinition>();

            var minThickness = colorantSetPreview.GetMinThickness();
            var maxThickness = colorantSetPreview.GetMaxThickness();
            var thicknessStep = colorantSetPreview.GetThicknessStep();
            var defaultThickness = colorantSetPreview.GetDefaultThickness();

            // All four values are required; if any is missing, a warning is logged and an empty
            // list is returned instead of throwing.
            if (!minThickness.HasValue || !maxThickness.HasValue || !thicknessStep.HasValue || !defaultThickness.HasValue)
            {
                logger.Warn("Min/Max/Step/Default Thickness not defined. Cannot create list of thickness definitions.");
                return result;
            }

            var labRange = new LabRange(minThickness.Value, maxThickness.Value, thicknessStep.Value);

            foreach (double thickness in labRange)
            {
                // Relative thickness is each range value divided by the default, e.g. 1.5 with a
                // default of 3 gives 0.5; as double division, a default of 0 gives infinity or
                // NaN, not an exception.
                var relativeThickness = thickness / defaultThickness.Value;

                var newThicknessDef = Create(
                    thickness.ToString("##.##", CultureInfo.InvariantCulture),
                    colorantSetPreview
                    );
                // Replaces the relative thickness of 1 set by the preview-based Create.
                newThicknessDef.RelativeThickness = relativeThickness;

                result.Add(newThicknessDef);
            }

            return result;
        }

        public ThicknessDefinition CreateThicknessDefinition()
        {
            // Returns the base entity without any of the defaults the other creators apply.
            return this.Create();
        }

        /// <summary>
        /// Shared builder behind every public creator; thicknessUnit and printProcess are stored as
        /// given, even when null.
        /// </summary>
        private ThicknessDefinition Create(
            string name,
            string id,
            string info,
            Guid colorantSetOid,
            Guid? aniloxRollerOid,
            PrintProcess printProcess,
            DateTime creationDate,
            ThicknessUnit thicknessUnit,
            double? relativeThickness,
            SpeedUnit speedUnit,
            double? speed,
            ThicknessDefinitionMode thicknessDefinitionMode,
            string tapeInfo,
            string plateInfo,
            ThicknessDefinitionState thicknessDefinitionState
            )
        {
            ThicknessDefinition thicknessDefinition = Create();

            thicknessDefinition.ColorantSetOid = colorantSetOid;
            thicknessDefinition.Id = id;
            thicknessDefinition.Name = name;
            // The owner comes from the current claims principal at creation time, not from a
            // parameter.
            thicknessDefinition.ColibriUser = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
            thicknessDefinition.CreationDate = creationDate;
            thicknessDefinition.PrintProcess = printProcess;
            thicknessDefinition.RelativeThickness = relativeThickness;
            thicknessDefinition.Info = info;
            thicknessDefinition.Unit = thicknessUnit;
            // A null speed unit or state is replaced by its default before the enum is read, so
            // neither line dereferences null.
            thicknessDefinition.SpeedUnitEnum = (speedUnit ?? Selratia.Domain.Constants.SpeedUnit.Default()).Enum;
            thicknessDefinition.Mode = thicknessDefinitionMode;
            thicknessDefinition.TapeInfo = tapeInfo;
            thicknessDefinition.PlateInfo = plateInfo;
            // A new definition starts with no modification or calibration date.
            thicknessDefinition.ModificationDate = null;
            thicknessDefinition.AniloxRollerOid = aniloxRollerOid;
            thicknessDefinition.Speed = speed;
            thicknessDefinition.StateEnum = (thicknessDefinitionState ?? Selratia.Domain.Constants.ThicknessDefinitionState.Default()).StateEnum;
            thicknessDefinition.LastAutomaticCalibrationDate = null;


            return thicknessDefinition;
        }
    }
}
