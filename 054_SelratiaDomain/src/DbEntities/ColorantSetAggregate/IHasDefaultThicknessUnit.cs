using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    /// <summary>
    /// The new unit object of ULTRA with infos and conversion.
    /// This replaced <see cref="Colibri.Domain.Constants.ThicknessUnit"/>.
    /// </summary>
    public interface IHasDefaultThicknessUnit
    {
        /// <summary>
        /// New enhanced <see cref="ThicknessUnit"/> class that replaced ULTRA enum.
        /// </summary>
        ThicknessUnit DefaultThicknessUnitClass { get; }
    }
}
