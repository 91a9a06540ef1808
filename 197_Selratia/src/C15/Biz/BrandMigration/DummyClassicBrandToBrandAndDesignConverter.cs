using Selratia.Domain.Interfaces.C15;

namespace C15.Biz.BrandMigration;

public partial class DummyClassicBrandToBrandAndDesignConverter: IClassicBrandToBrandAndDesignConverter
{
}
