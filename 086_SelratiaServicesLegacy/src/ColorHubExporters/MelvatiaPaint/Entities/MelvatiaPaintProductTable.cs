/*
 * Plain record that links a product identifier to its system, its brand and a string of valid
 * system brands.
 */
namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities
{
    public class MelvatiaPaintProductTable
    {
        public int ProductId { get; set; }
        public string System { get; set; }
        public string Brand { get; set; }
        public string ValidSysBrands { get; set; }
    }
}
