using System;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    /// <summary>
    /// Preview of a colorant set with thickness limits and timestamps; the Get methods of the base
    /// interface cover the same values.
    /// </summary>
    public interface IColorantSetPreview : ICommonColorantSetPreview
    {
        /// <summary>
        /// Defined on the expert tab of the colorantset.
        /// </summary>
        double? DefaultThickness { get; }
        /// <summary>
        /// Thickness range used to bound the default thickness.
        /// </summary>
        double? MinThickness { get; }
        double? MaxThickness { get; }

        /// <summary>
        /// Steplength for Thickness in percent 
        /// </summary>
        double? ThicknessStep { get; }

        /// <summary>
        /// Names of the solvent and the technical binder of the set.
        /// </summary>
        string SolventName { get; }
        string TechnicalBinderName { get; }

        /// <summary>
        /// Null when the date is not recorded.
        /// </summary>
        DateTime? CreationDate { get; }
        DateTime? ModificationDate { get; }
    }
}
