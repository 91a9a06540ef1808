/*
 * A prefilled can of a given size and unit, tied to a base code and product code, with a price per
 * can, a surcharge, a fill percentage and extra fields.
 */
namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProPrefilledCan : PrismaProCanSizeAbstract
{
	public string BaseCode { get; set; }
	public string ProductCode { get; set; }
	public decimal PricePerCan { get; set; }
	public decimal Surcharge { get; set; }
	public decimal FillPercentage { get; set; }
	public System.Collections.Generic.ICollection<PrismaProExtraField> ExtraFields { get; set; }
}
