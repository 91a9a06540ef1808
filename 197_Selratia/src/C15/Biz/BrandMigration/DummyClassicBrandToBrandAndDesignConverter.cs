using Selratia.Domain.Interfaces.C15;
using Selratia.Domain;
using Selratia.Domain.Tuples;
using Selratia.Domain.Tuples.BrandAndDesign;

namespace C15.Biz.BrandMigration;

public partial class DummyClassicBrandToBrandAndDesignConverter: IClassicBrandToBrandAndDesignConverter
{
	/// <summary>
	/// Always throws NotSupportedException, like the QC job converter beside it; registered so that
	/// resolving the interface works even though conversion is not offered.
	/// </summary>
	public Task<IConvertedBrand> ConvertAsync(Guid classicBrandOid, ClassicBrandConversionSettings classicBrandConversionSettings, IProgress<ProgressInformation> progress, CancellationToken ct)
	{
		throw new NotSupportedException();
	}
}
