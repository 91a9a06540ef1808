/*
 * Reads the location query parameter of the current HTTP request. It works either through an
 * injected instance or through the static TryGetLocation, which resolves one instance from the
 * shared service provider and caches it.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using ObriLin.Web.Extensions;

namespace ObriLin.Web.Helpers
{
    public class LocationHelper
    {
        private readonly IHttpContextAccessor httpContextAccessor;
        private static LocationHelper locationHelper;

        public LocationHelper(IHttpContextAccessor httpContextAccessor)
        {
            this.httpContextAccessor = httpContextAccessor;
        }

        public string GetLocation()
        {
            try
            {
                // Any failure, such as no current HttpContext, gives null instead of an exception;
                // a missing parameter also casts to null.
                return (string) httpContextAccessor.HttpContext.Request.Query["location"];
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool TryGetLocation(out string location)
        {
            try
            {
                if (locationHelper == null)
                {
                    // Resolved once and kept in a static field, so later calls reuse that
                    // instance.
                    locationHelper = ServiceCollectionExtensions.ServiceProvider.GetService<LocationHelper>();
                }
                location = locationHelper.GetLocation();
                return location != null;
            }
            catch (Exception)
            {
                location = null;
                return false;
            }
        }
    }
}
