/*
 * A system, product and collection name triple, all kept as plain strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Domain.ImportExport;

public class SysProduct
{
   [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
   public string System { get; set; }

   [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
   public string Product { get; set; }

   public string Collection { get; set; }
}
