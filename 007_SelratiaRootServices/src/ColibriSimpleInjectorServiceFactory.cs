/*
 * Chooses the property-type service at resolve time: the web variant when the read-only user
 * connection is in web API data-access mode, otherwise the database variant.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Root.Services
{
    public static class ColibriSimpleInjectorServiceFactory
    {
        private static bool IsWebApiCase( IObjectFactory objectFactory )
        {
            var userDbConnection = objectFactory.Create<IUserDbConnection>();
            // Every call creates a user connection. A missing read-only connection counts as not
            // web API.
            return userDbConnection.ReadonlyColibriDbConnection != null
                && userDbConnection.ReadonlyColibriDbConnection.Mode == Domain.Constants.DbAccessMode.WebApiDataAccess;
        }

        public static IPropertyTypeService GetIPropertyTypeService( IObjectFactory objectFactory )
        {
            return IsWebApiCase( objectFactory )
                ? objectFactory.Create<Selratia.Services.Database.WebPropertyTypeService>()
                : objectFactory.Create<Selratia.Services.Database.PropertyTypeService>();
        }
    }
}
