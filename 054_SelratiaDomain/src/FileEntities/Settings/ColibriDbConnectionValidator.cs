/*
 * Checks whether a connection's settings are complete enough to use. The answer is a pair of a
 * success flag and a localized message, where the message is empty on success. Local SQL access
 * needs a server and a catalog, and a user id unless the login is trusted. Web API access needs a
 * URI with an http or https scheme. Any other mode is reported as unsupported.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Localization.Abstractions;
using System;

namespace Selratia.Domain.FileEntities.Settings;

public class ColibriDbConnectionValidator : IColibriDbConnectionValidator
{
    public Tuple<bool, string> Validate(IReadonlyColibriDbConnection readonlyColibriDbConnection)
    {
        // A null argument also fails this cast, so it throws NotImplementedException rather than
        // returning a result.
        var colibriDbConnection = readonlyColibriDbConnection as ColibriDatabaseConnection;

        if (colibriDbConnection is not ColibriDatabaseConnection)
        {
            throw new NotImplementedException("only ColibriDbConnections are supported");
        }

        // The checks run in order and stop at the first problem, so a connection missing both
        // server and catalog reports only InvalidServer.
        if (colibriDbConnection.Mode == DbAccessMode.LocalDataAccess)
        {
            if (string.IsNullOrEmpty(colibriDbConnection.Server))
            {
                return new Tuple<bool, string>(false, LiteralsResx.InvalidServer);
            }

            if (string.IsNullOrEmpty(colibriDbConnection.Catalog))
            {
                return new Tuple<bool, string>(false, LiteralsResx.InvalidDatabase);
            }

            // A trusted login skips the user check; the password is never checked in either case.
            if (colibriDbConnection.IsTrustedSqlConnection)
            {
                return new Tuple<bool, string>(true, string.Empty);
            }

            // Whitespace counts as a user id here, because only null and empty are rejected.
            if (string.IsNullOrEmpty(colibriDbConnection.SqlUserId))
            {
                return new Tuple<bool, string>(false, LiteralsResx.InvalidDatabaseUser);
            }

            return new Tuple<bool, string>(true, string.Empty);
        }

        if (colibriDbConnection.Mode == DbAccessMode.WebApiDataAccess)
        {
            var uri = colibriDbConnection.GetRealBaseUri();

            if (((null != uri)
                 && ((uri.Scheme == Uri.UriSchemeHttp) || (uri.Scheme == Uri.UriSchemeHttps))) == false)
            {
                return new Tuple<bool, string>(false, LiteralsResx.InvalidURL);
            }

            return new Tuple<bool, string>(true, string.Empty);
        }

        // Reached for any mode other than local or web access.
        return new Tuple<bool, string>(false, LiteralsResx.UnsupportedConnectionType);
    }

    /// <summary>
    /// Runs the same rules on the entity itself, but reads BaseUri directly instead of
    /// GetRealBaseUri, and a null argument throws when Mode is read.
    /// </summary>
    public Tuple<bool, string> Validate(ColibriDbConnection colibriDbConnectionDto)
    {
        if (colibriDbConnectionDto.Mode == DbAccessMode.LocalDataAccess)
        {
            if (string.IsNullOrEmpty(colibriDbConnectionDto.Server))
            {
                return new Tuple<bool, string>(false, LiteralsResx.InvalidServer);
            }

            if (string.IsNullOrEmpty(colibriDbConnectionDto.Catalog))
            {
                return new Tuple<bool, string>(false, LiteralsResx.InvalidDatabase);
            }

            if (colibriDbConnectionDto.IsTrustedSqlConnection)
            {
                return new Tuple<bool, string>(true, string.Empty);
            }

            if (string.IsNullOrEmpty(colibriDbConnectionDto.SqlUserId))
            {
                return new Tuple<bool, string>(false, LiteralsResx.InvalidDatabaseUser);
            }

            return new Tuple<bool, string>(true, string.Empty);
        }

        if (colibriDbConnectionDto.Mode == DbAccessMode.WebApiDataAccess)
        {
            // The null-conditional accesses add nothing after the null test; a URI with another
            // scheme, such as ftp, gives InvalidURL.
            if (((null != colibriDbConnectionDto.BaseUri)
                 && ((colibriDbConnectionDto.BaseUri?.Scheme == Uri.UriSchemeHttp) || (colibriDbConnectionDto.BaseUri?.Scheme == Uri.UriSchemeHttps))) == false)
            {
                return new Tuple<bool, string>(false, LiteralsResx.InvalidURL);
            }

            return new Tuple<bool, string>(true, string.Empty);
        }

        return new Tuple<bool, string>(false, LiteralsResx.UnsupportedConnectionType);
    }
}
