/*
 * Fixed Guid keys naming settings entries, from file containers and Power BI to login and
 * maintenance messages. Lookups match the values, not the names, so the values must not change.
 */
using System;

namespace Selratia.Domain.Constants;

public static class SettingsKey
{
    public static readonly Guid FileContainerSettingsOid = new Guid("F0FD5319-CD37-4051-AFCC-9B5584C255D9");
    /// <summary>
    /// Power BI has two keys, one for general settings and one for the URL, so the URL entry can be
    /// read on its own.
    /// </summary>
    public static readonly Guid PowerBiSettingsOid = new Guid("355B2464-CB77-431F-A8F6-C68536A4C236");
    public static readonly Guid PowerBiUrlSettingsOid = new Guid("50BAD597-FEE4-4576-B058-6B305C0C6969");
    public static readonly Guid CorrectionWorkflowSettingsOid = new Guid("D32F131D-1FF3-4980-8FD4-5AB03A436E6A");
    public static readonly Guid ProductionRecipeSettingsOid = new Guid("03F2C4FB-9B8A-498D-A5E1-95B894643A4A");
    public static readonly Guid OnLoginSettingsOid = new Guid("89A6F420-A3C3-43D7-8508-ACB350F8A468");
    public static readonly Guid LibraryGlobalSettingsOid = new Guid("9C7D9577-9D24-4B23-8933-C8377A523956");
    public static readonly Guid GlobalMaintenanceMessageSettingsOid = new Guid("68827F17-2472-44C3-B5EF-FFA32E5D5D20");
}
