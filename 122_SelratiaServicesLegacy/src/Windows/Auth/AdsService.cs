/*
 * Resolves Windows account names against Active Directory through System.DirectoryServices. It
 * splits names into user and domain parts, checks a password by binding to the directory, and
 * lists the groups a user belongs to or the groups that match a name pattern. Every directory call
 * goes through CreateRoot. CreateRoot uses an explicit LDAP root when one is given; otherwise it
 * uses the domain taken from the account name.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Text;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.Windows.Auth;

/// <summary>
/// Active Directory lookups through System.DirectoryServices. Account names come as
/// "DOMAIN\user" or "user@domain"; an empty root searches the account's domain.
/// </summary>
public class AdsService : IAdsService
{
    /// <summary>
    /// The backslash form is checked first, so "A\b@c" gives "b@c". "user@corp" gives "user", and a
    /// name with neither separator is returned unchanged.
    /// </summary>
    public string ExtractUserName(string windowsName)
    {
        var backslash = windowsName.IndexOf('\\');
        if (backslash >= 0)
        {
            return windowsName.Substring(backslash + 1);
        }

        var at = windowsName.IndexOf('@');
        return at >= 0 ? windowsName.Substring(0, at) : windowsName;
    }

    /// <summary>
    /// A name with no separator gives an empty domain. CreateRoot then uses an empty path instead
    /// of an LDAP path.
    /// </summary>
    public string ExtractDomain(string windowsName)
    {
        var backslash = windowsName.IndexOf('\\');
        if (backslash >= 0)
        {
            return windowsName.Substring(0, backslash);
        }

        var at = windowsName.IndexOf('@');
        return at >= 0 ? windowsName.Substring(at + 1) : string.Empty;
    }

    public ISet<string> GetAdUserGroupNames(string windowsName, string ldapRoot)
    {
        // Comparison ignores case, so group names that differ only in case are stored once.
        ISet<string> result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        using var root = CreateRoot(windowsName, ldapRoot);
        // The user name is escaped before it goes into the filter, and only the memberOf attribute
        // is loaded.
        using var searcher = new DirectorySearcher(root, $"(&(objectClass=user)(sAMAccountName={Escape(ExtractUserName(windowsName))}))", new[] { "memberOf" });
        var user = searcher.FindOne();
        // An unknown user gives an empty set rather than an exception.
        if (user == null)
        {
            return result;
        }

        foreach (var memberOf in user.Properties["memberOf"])
        {
            // memberOf holds distinguished names, and CommonName reduces each one to its first CN
            // value.
            result.Add(CommonName(memberOf.ToString()));
        }

        return result;
    }

    /// <summary>
    /// All groups whose name matches groupPattern (an LDAP pattern, * as wildcard).
    /// </summary>
    public IReadOnlyCollection<IReadonlyAdGroup> GetAllAdUserGroupIds(string windowsName, string groupPattern, string root)
    {
        var result = new List<IReadonlyAdGroup>();
        // A null or empty pattern becomes "*", which matches every group under the root.
        var pattern = string.IsNullOrEmpty(groupPattern) ? "*" : groupPattern;
        using var rootEntry = CreateRoot(windowsName, root);
        using var searcher = new DirectorySearcher(rootEntry, $"(&(objectClass=group)(cn={pattern}))", new[] { "cn", "objectGUID" });
        using var groups = searcher.FindAll();
        foreach (SearchResult group in groups)
        {
            result.Add(new AdGroup
            {
                Oid = new Guid((byte[])group.Properties["objectGUID"][0]),
                Name = group.Properties["cn"][0].ToString()
            });
        }

        return result;
    }

    /// <summary>
    /// True when the directory accepts the account and password; a refused bind gives false.
    /// </summary>
    public bool Login(string username, string password)
    {
        // The username is used both to find its domain and as the bind identity, so the root is
        // built from the credentials being checked.
        using var entry = CreateRoot(username, string.Empty, username, password);
        try
        {
            // Creating a DirectoryEntry does not contact the server; RefreshCache forces the bind,
            // and a rejected bind raises the exception caught below.
            entry.RefreshCache();
            return true;
        }
        catch (DirectoryServicesCOMException)
        {
            return false;
        }
    }

    private DirectoryEntry CreateRoot(string windowsName, string ldapRoot, string? username = null, string? password = null)
    {
        string path;
        if (!string.IsNullOrEmpty(ldapRoot))
        {
            path = ldapRoot.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase) ? ldapRoot : "LDAP://" + ldapRoot;
        }
        else
        {
            var domain = ExtractDomain(windowsName);
            path = domain.Length > 0 ? "LDAP://" + domain : string.Empty;
        }

        // Without a username the entry binds as the current security context.
        return username == null ? new DirectoryEntry(path) : new DirectoryEntry(path, username, password);
    }

    private static string CommonName(string distinguishedName)
    {
        // "CN=Admins,OU=Groups,DC=corp" gives "CN=Admins" here and then "Admins". A first part
        // without "CN=" is returned as it is.
        var first = distinguishedName.Split(',')[0];
        return first.StartsWith("CN=", StringComparison.OrdinalIgnoreCase) ? first.Substring(3) : first;
    }

    /// <summary>
    /// Escapes a value for an LDAP search filter (RFC 4515).
    /// </summary>
    private static string Escape(string value)
    {
        // Only these five characters are replaced, each by a backslash and its hex code; for
        // example "a*b" becomes "a\2ab".
        var sb = new StringBuilder();
        foreach (var c in value)
        {
            switch (c)
            {
                case '\\': sb.Append(@"\5c"); break;
                case '*': sb.Append(@"\2a"); break;
                case '(': sb.Append(@"\28"); break;
                case ')': sb.Append(@"\29"); break;
                case '\0': sb.Append(@"\00"); break;
                default: sb.Append(c); break;
            }
        }

        return sb.ToString();
    }
}
