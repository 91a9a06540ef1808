/*
 * Logic-free, mutable report record describing a machine by formulation type, name, shot fraction
 * and volume, site and type. Each property carries a short PropertyAlias through ModelProperty,
 * and values are whatever the caller sets.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Biz.Reporting;

namespace Selratia.Domain.Reporting
{
    public class MachineReport : IMachineData
    {
        [ModelProperty(PropertyAlias = "FoTy")]
        public string FormulationType { get; set; }
        [ModelProperty(PropertyAlias = "Na")]
        public string Name { get; set; }
        [ModelProperty(PropertyAlias = "ShFr")]
        public int ShotFraction { get; set; }
        [ModelProperty(PropertyAlias = "ShVo")]
        public double ShotVolume { get; set; }
        [ModelProperty(PropertyAlias = "Si")]
        public string Site { get; set; }
        [ModelProperty(PropertyAlias = "Ty")]
        public string Type { get; set; }
    }
}
