/*
 * Holds a strength factor for one colorant and base pair under a system brand.
 */
namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities
{
    public class MelvatiaPaintStrength
    {
        public long PrimaryKeyValidator { get; set; }
        public string SysBrandId { get; set; }
        public string ColorantId { get; set; }
        public string BaseId { get; set; }
        public double Factor { get; set; }

        /// <summary>
        /// Null product codes become empty strings and a null strength becomes 100. The system
        /// brand is copied as given, and the primary key stays zero.
        /// </summary>
        public static MelvatiaPaintStrength CreateWithValuesInitialized(
            string sysBrandId,
            string ingredientProductCode,
            string binderProductCode, 
            double? ingredientStrength)
        {
            return new MelvatiaPaintStrength
            {
                SysBrandId = sysBrandId,
                ColorantId = ingredientProductCode ?? "",
                BaseId = binderProductCode ?? "",
                Factor = ingredientStrength ?? 100
            };
        }
    }
}
