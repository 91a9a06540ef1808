using Selratia.Framework.AspNetCore.Interfaces;
using System.Net.Http.Headers;

namespace Selratia.Framework.AspNetCore.Http
{
    public static class ProductInfoHeaderService
    {
        /// <summary>
        /// Gets a productinfoheadervalue "ProductName/1.0.0.0" for use in header entries "user-agent" and so on.
        /// </summary>
        public static ProductInfoHeaderValue GetNameAndVersionProductInfoHeaderValue(IProductInfoHelper productInfoHelper)
        {
            // The constructor validates the name and version as header tokens, so spaces or empty
            // values throw instead of producing a bad header.
            return new ProductInfoHeaderValue(productInfoHelper.SimpleApplicationName, productInfoHelper.ApplicationVersion);
        }
    }

}
