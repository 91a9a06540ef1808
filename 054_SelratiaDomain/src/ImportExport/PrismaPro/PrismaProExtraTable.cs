/*
 * A named table whose rows are each a collection of header and value extra fields.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProExtraTable : ModelBase
{
	public string TableName { get; set; }

	public ICollection<ICollection<PrismaProExtraField>> ExtraFieldsPerRow { get; set; }
}
