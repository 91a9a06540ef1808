/*
 * A light record naming a system and a product together with one can's data.
 */
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Domain.ImportExport;

public class SlimCan
{
	public SlimCan()
	{
	}

	public string System { get; set; }
	public string Product { get; set; }
	public CanData CanData { get; set; }
}
