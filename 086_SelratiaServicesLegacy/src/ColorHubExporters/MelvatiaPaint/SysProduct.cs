/*
 * Holds a system, product and collection name as three plain settable strings.
 */
using Selratia.Domain.Interfaces.Services.ColorHubExporters;


namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;

public class SysProduct
{
    public string System { get; set; }
    public string Product { get; set; }
    public string Collection { get; set; }
}
