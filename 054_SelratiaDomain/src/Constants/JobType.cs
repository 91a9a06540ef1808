/*
 * Defines the job kinds as shared instances, each holding a JobTypeEnum, a correction flag, a
 * localized name and an attribute list kind, and answers per-kind questions such as which
 * measurement geometries or gloss subtraction are allowed. Three families, single/multi color,
 * CMYK and spot, and industrial, each come with and without correction; MultiAngle has no
 * correction variant. The constructor registers each instance in a static dictionary used for enum
 * lookup and listing, and the permission-based list builds the kinds a given user may choose.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using System;
using System.Linq;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Constants
{
    public class JobType
    {
        /// <summary>
        /// Called from the static field initializers below; registering here makes every declared
        /// kind reachable through FromEnumOrDefault and GetAllJobTypes.
        /// </summary>
        private JobType(JobTypeEnum typeEnum, bool isCorrection, Func<string> displayNameDelegate,
            AttributeTypeListEnum attributeListEnum)
        {
            TypeEnum = typeEnum;
            DisplayNameDelegate = displayNameDelegate;
            AttributeListEnum = attributeListEnum;
            IsCorrection = isCorrection;
            Dictionary.Add(TypeEnum, this);
        }

        public JobTypeEnum TypeEnum { get; }

        public bool IsCorrection { get; }
        private Func<string> DisplayNameDelegate { get; }

        public string DisplayName => DisplayNameDelegate.Invoke();

        public AttributeTypeListEnum AttributeListEnum { get; }

        /// <summary>
        /// MultiAngle gets the Ma geometries; every other kind, Undefined included, gets the D8,
        /// FourtyFiveZero and Transmission list. Both lists start with Wildcard.
        /// </summary>
        public IList<SpecularGeometryType> AllowedGeometryTypes() =>
            this == MultiAngle ? MultiAngleGeometries : NonMultiAngleGeometries;

        public bool IsUndefined() => this == Undefined;
        /// <summary>
        /// Each of these checks pairs a kind with its correction variant, so both count as the same
        /// family.
        /// </summary>
        public bool IsSingleMultiColor() => this == SingleMultiColor || this == SingleMultiColorWithCorrection;
        public bool IsCmyk() => this == JobType.CmykAndSpot || this == JobType.CmykAndSpotWithCorrection;
        public bool IsIndustrial() => this == Industrial || this == IndustrialWithCorrection;

        public override string ToString() => DisplayName;

        public static ColorQualityWizardStepEnumeration GetLastWizardStep() => ColorQualityWizardStepEnumeration.Display;

        public bool MultipleConditionsAllowed() => true;

        /// <summary>
        /// False only for the two CMYK and spot kinds; true for all others, Undefined included.
        /// </summary>
        public bool GlossSubtractionAllowed() => this != JobType.CmykAndSpot && this != JobType.CmykAndSpotWithCorrection;

        /// <summary>
        /// Placed after the members but before the instance fields: static initializers run in text
        /// order, so it exists before the first constructor adds to it; moving it below Undefined
        /// would make type initialization fail.
        /// </summary>
        private static readonly Dictionary<JobTypeEnum, JobType> Dictionary = new();


        public static readonly JobType Undefined = new JobType(JobTypeEnum.Undefined, false,
            () => LiteralsResx.UNDEFINED, AttributeTypeListEnum.Printing);

        public static readonly JobType SingleMultiColor = new JobType(JobTypeEnum.SingleMultiColor, false,
            () => LiteralsResx.SingleMulti, AttributeTypeListEnum.Printing);

        public static readonly JobType SingleMultiColorWithCorrection = new JobType(
            JobTypeEnum.SingleMultiColorWithCorrection, true, () => LiteralsResx.SingleMultiWithCorrection,
            AttributeTypeListEnum.Printing);


        public static readonly JobType CmykAndSpot = new JobType(JobTypeEnum.CmykAndSpot, false,
            () => LiteralsResx.CmykAndSpot, AttributeTypeListEnum.Printing);

        public static readonly JobType CmykAndSpotWithCorrection = new JobType(JobTypeEnum.CmykAndSpotWithCorrection,
            true, () => LiteralsResx.CmykAndSpotWithCorrection, AttributeTypeListEnum.Printing);

        public static readonly JobType MultiAngle = new JobType(JobTypeEnum.MultiAngle, false,
            () => LiteralsResx.MultiAngle, AttributeTypeListEnum.Printing);

        public static readonly JobType Industrial = new JobType(JobTypeEnum.Industrial, false,
            () => LiteralsResx.Industrial, AttributeTypeListEnum.Industrial);

        public static readonly JobType IndustrialWithCorrection = new JobType(JobTypeEnum.IndustrialWithCorrection,
            true, () => LiteralsResx.IndustrialWithCorrection, AttributeTypeListEnum.Industrial);


        /// <summary>
        /// Initialized after the instances, which is harmless because the lists are read only when
        /// AllowedGeometryTypes is called.
        /// </summary>
        private static readonly List<SpecularGeometryType> MultiAngleGeometries = new () { SpecularGeometryType.Wildcard, SpecularGeometryType.Ma6Planar, SpecularGeometryType.Ma5Planar, SpecularGeometryType.Ma4Circular, SpecularGeometryType.Ma3Circular };

        private static readonly List<SpecularGeometryType> NonMultiAngleGeometries =  new () { SpecularGeometryType.Wildcard, SpecularGeometryType.D8Sci, SpecularGeometryType.D8Sce, SpecularGeometryType.D8SciSce, SpecularGeometryType.FourtyFiveZero, SpecularGeometryType.Transmission };

        public static JobType FromEnumOrDefault(JobTypeEnum jobTypeEnum)
        {
            // Unknown enum values fall back to Undefined.
            if (!Dictionary.TryGetValue(jobTypeEnum, out var job))
                return Undefined;
            return job;
        }

        public static IEnumerable<JobType> GetAllJobTypes()
        {
            return Dictionary.Values;
        }

        public static IReadOnlyCollection<JobType>
            GetAllJobTypesDependingOnPermissions(IUserState userState)
        {
            IList<JobType> jobTypes = new List<JobType>();
            // Undefined is always first, so the result is never empty even with no permissions.
            jobTypes.Add(Undefined);

            if (userState.Principal.HasColibriPermission(Permission.ColorQualitySingleMultiJobAllowed))
            {
                jobTypes.Add(SingleMultiColor);
                // A correction variant is offered only when both its family permission and the
                // recipe correction permission are held; correction permission alone adds nothing.
                // Example: single/multi and industrial permissions plus correction give Undefined,
                // SingleMultiColor, SingleMultiColorWithCorrection, Industrial,
                // IndustrialWithCorrection.
                if (userState.Principal.HasColibriPermission(Permission.ColorQualityRecipeCorrectionAllowed))
                {
                    jobTypes.Add(SingleMultiColorWithCorrection);
                }
            }

            if (userState.Principal.HasColibriPermission(Permission.ColorQualityCmykJobAllowed))
            {
                jobTypes.Add(CmykAndSpot);
                if (userState.Principal.HasColibriPermission(Permission.ColorQualityRecipeCorrectionAllowed))
                {
                    jobTypes.Add(CmykAndSpotWithCorrection);
                }
            }

            if (userState.Principal.HasColibriPermission(Permission.ColorQualityIndustrialJobAllowed))
            {
                jobTypes.Add(Industrial);
                if (userState.Principal.HasColibriPermission(Permission.ColorQualityRecipeCorrectionAllowed))
                {
                    jobTypes.Add(IndustrialWithCorrection);
                }
            }

            // MultiAngle is never added here, whatever the permissions; the list is copied into a
            // new array.
            return jobTypes.ToArray();
        }

    }
}
