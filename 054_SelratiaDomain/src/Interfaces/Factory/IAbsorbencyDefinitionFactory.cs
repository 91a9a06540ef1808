using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Factory for creating <see cref="AbsorbencyDefinition"/> entities.
    /// </summary>
    public interface IAbsorbencyDefinitionFactory
    {
        /// <summary>
        /// Creates a new instance of <see cref="AbsorbencyDefinition"/>.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="factor">Absorbency Factor.</param>
        /// <param name="colorantSetOid">Colorant Set atached to this absorbency.</param>
        /// <param name="substrateOid">Substrate atached to this absorbency.</param>
        /// <returns><see cref="AbsorbencyDefinition"/></returns>
        AbsorbencyDefinition Create(string name, double? factor, Guid colorantSetOid, Guid substrateOid);
    }
}
