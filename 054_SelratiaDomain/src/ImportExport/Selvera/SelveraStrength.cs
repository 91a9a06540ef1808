/*
 * Holds a strength Factor for one ColorantId and BaseId pair under a SysBrandId.
 */
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.Selvera
{
    public class SelveraStrength : ModelBase
    {
        public long PrimaryKeyValidator { get; set; }
        public string SysBrandId { get; set; }
        public string ColorantId { get; set; }
        public string BaseId { get; set; }
        public double Factor { get; set; }

        /// <summary>
        /// A null product code or binder code becomes "", and a null strength becomes 100; example:
        /// ("B1", "C7", null, null) gives ColorantId "C7", BaseId "" and Factor 100.
        /// </summary>
        public static SelveraStrength CreateWithValuesInitialized(string sysBrandId, string ingredientProductCode, string binderProductCode, double? ingredientStrength)
        {
            return new SelveraStrength
            {
                SysBrandId = sysBrandId,
                ColorantId = ingredientProductCode ?? "",
                BaseId = binderProductCode ?? "",
                Factor = ingredientStrength ?? 100
            };
        }
    }
}
