/*
 * Plain settable report record for a can, holding amounts, cost, formulation type, name and
 * counts, with each property tagged through ModelProperty with a short PropertyAlias. It holds no
 * logic, so values are whatever the caller assigns.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Biz.Reporting;


namespace Selratia.Domain.Reporting
{
    public class CanReport : ICanData
    {
        [ModelProperty(PropertyAlias = "PrAm")]
        public double PrefilledAmount { get; set; }
        [ModelProperty(PropertyAlias = "AcAm")]
        public double ActualAmount { get; set; }
        [ModelProperty(PropertyAlias = "Cost")]
        public double Cost { get; set; }
        [ModelProperty(PropertyAlias = "FoTy")]
        public string FormulationType { get; set; }
        [ModelProperty(PropertyAlias = "Na")]
        public string Name { get; set; }
        [ModelProperty(PropertyAlias = "NuPr")]
        public int NumberProduced { get; set; }
        [ModelProperty(PropertyAlias = "Nu")]
        public int Numbers { get; set; }
        /// <summary>
        /// TotalAmount is stored as given and is not derived from PrefilledAmount or ActualAmount
        /// here.
        /// </summary>
        [ModelProperty(PropertyAlias = "ToAm")]
        public double TotalAmount { get; set; }

    }
}
