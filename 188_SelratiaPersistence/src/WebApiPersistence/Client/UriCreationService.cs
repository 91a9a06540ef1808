using System;
using System.Collections.Generic;
using System.Text;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Architecture;

namespace Selratia.Persistence.WebApiPersistence.Client
{
    public class UriCreationService : IUriCreationService
    {
        public Uri CreateRequestUri(IUserDbConnection userDbConnection, string baseRoute)
        {
            return CreateRequestUriInternal(userDbConnection, baseRoute, null);
        }
        /// <summary>
        /// This overload checks the parameter list before building, while the first overload passes
        /// null, so its URI gets no query.
        /// </summary>
        public Uri CreateRequestUri(IUserDbConnection userDbConnection, string baseRoute, IList<string> queryParameters)
        {
            Check.ArgumentListIsNotNullOrEmpty(queryParameters, "queryParameters", "CreateRequestUri");
            return CreateRequestUriInternal(userDbConnection, baseRoute, queryParameters);
        }

        private Uri CreateRequestUriInternal(IUserDbConnection userDbConnection, string baseRoute, IList<string> queryParameters)
        {
            Check.ArgumentNullCheck(userDbConnection, "userDbConnection", "CreateRequestUriInternal");
            Check.ArgumentStringIsNotNullOrEmpty(baseRoute, "baseRoute", "CreateRequestUriInternal");
            if (userDbConnection.ReadonlyColibriDbConnection?.BaseUri == null)
            {
                throw new InvalidOperationException("Could not create request URI.");
            }

            string uriPathBase = userDbConnection.WebApiDbAccessAbsolutePath;
            // A blank or "/" path base is dropped so the path starts at "/api/" instead of
            // "//api/", giving for example "/api/Brand".
            if (string.IsNullOrWhiteSpace(uriPathBase) || uriPathBase=="/")
            {
                uriPathBase=string.Empty;
            }

            // Only the scheme, host and port of the base URI are kept, and any path it carries is
            // replaced by the built path.
            var uriBuilder =
                new UriBuilder(userDbConnection.ReadonlyColibriDbConnection.BaseUri.Scheme,
                    userDbConnection.ReadonlyColibriDbConnection.BaseUri.Host,
                    userDbConnection.ReadonlyColibriDbConnection.BaseUri.Port,
                    new StringBuilder(uriPathBase).Append("/api/").Append(baseRoute).ToString());

            if (queryParameters != null)
            {
                foreach (string queryParam in queryParameters)
                {
                    AddQueryParameterToUri(uriBuilder, queryParam);
                }
            }

            return uriBuilder.Uri;
        }

        private void AddQueryParameterToUri(UriBuilder uriBuilder, string queryParameter)
        {
            Check.NullCheck(uriBuilder, "uriBuilder", "AddQueryParameterToUri");
            Check.ArgumentStringIsNotNullOrEmpty(queryParameter, "queryParameter", "AddQueryParameterToUri");
            // The Query getter returns the text with its leading "?", so a length above 1 means a
            // parameter is already present. That "?" is cut before appending: "?a=1" plus "b=2" is
            // stored as "a=1&b=2".
            if (uriBuilder.Query.Length > 1)
            {
                uriBuilder.Query = uriBuilder.Query.Substring(1) + "&" + queryParameter;
            }
            else
            {
                uriBuilder.Query = queryParameter;
            }
        }
    }
}
