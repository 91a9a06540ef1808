using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    /// <summary>
    /// The new unit object of Uniflow with infos and conversion.
    /// This replaced <see cref="Colibri.Domain.Constants.ThicknessUnit"/>.
    /// </summary>
    public interface IHasDefaultUsThicknessUnit
    {
        /// <summary>
        /// New enhanced <see cref="ThicknessUnit"/> class that replaced the Uniflow enum.
        /// </summary>
        ThicknessUnit UsDefaultThicknessUnitClass { get; }
    }
}
