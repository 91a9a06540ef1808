/*
 * Wraps an Active Directory service obtained from the service locator. GetAllADUserGroupIDs
 * refills the ADGroup table of the given dataset using the group pattern and root from the first
 * LDAPConfig row, or empty strings when that table has no rows.
 */
using System;
using System.Diagnostics;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Security;

public class ADSHelper
{
    public static void GetAllADUserGroupIDs(string windowsName, LDAPConfigDS ldapConfigDs)
    {
        try
        {
            // The table is cleared first, so if the service call fails it is left empty or holding
            // only the rows added before the failure.
            ldapConfigDs.ADGroup.Clear();
            var groupPattern = string.Empty;
            if (ldapConfigDs.LDAPConfig.Rows.Count != 0)
            {

                groupPattern = ldapConfigDs.LDAPConfig[0].GroupPattern;
            }
            var root = ldapConfigDs.LDAPConfig.Count > 0 ? ldapConfigDs.LDAPConfig[0].Root : string.Empty;
            var adsService = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Services.IAdsService>();
            foreach (var group in adsService.GetAllAdUserGroupIds(windowsName, groupPattern, root))
            {
                // Group ids are stored as upper-case strings next to the group name.
                ldapConfigDs.ADGroup.AddADGroupRow(group.GetAdGroupOid().ToString().ToUpper(), group.GetAdGroupName());
            }
        }
        catch (Exception ex)
        {
            // Errors are logged rather than thrown; if even the logger cannot be created or fails,
            // the trace output is the last resort.
            try
            {
                ServiceLocator.ObjectFactory.Create<Framework.Interfaces.IColibriLogger>().Error("Could not get AD groups.", ex);
            }
            catch (Exception ex1)
            {
                Trace.TraceError(ex1.ToString());
            }
        }
    }

    /// <summary>
    /// Passes the credentials straight to the AD service and returns its result.
    /// </summary>
    public static bool Login(string username, string password)
    {
        var adsService = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Services.IAdsService>();
        return adsService.Login(username, password);
    }
}
