/*
 * Runs SQL Server merge replication by passing a merge-agent command line to SynchronizeForm and
 * trying several executable paths. It also lists local SQL Server instances from the registry's
 * service keys. The parameterless Synchronize reads the publisher and publication from the
 * persistence manager's database version. The subscriber server and database come from the same
 * manager's data source and initial catalog.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;
using Microsoft.Win32;

namespace Selratia.Database;

public class WindowsColibriDatabase
{
	private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
	/// <summary>
	/// Tried in this order, first the bare file name and then two install paths. The loop below
	/// stops at the first run that reports success.
	/// </summary>
	private static readonly List<string> ReplMergList = new()
	{
		"REPLMERG.EXE",
		@"C:\Program Files (x86)\Microsoft SQL Server\90\COM\REPLMERG.EXE",
		@"C:\Program Files\Microsoft SQL Server\90\COM\REPLMERG.EXE"
	};
	public static void Synchronize()
	{
		BusinessLayer.DatabaseVersion dbVersion = BusinessLayer.SelratiaPersistenceManager.Instance.GetDatabaseVersion();
		Synchronize(dbVersion.Publisher, dbVersion.Publication);
	}

	public static void Synchronize(string publisher, string publication)
	{
		foreach (string fileName in ReplMergList)
		{
			if (Synchronize(publisher, publication, fileName))
			{
				break;
			}
		}
	}
	/// <summary>
	/// Uses the publisher as the distributor too, and uses the publication name as the publisher
	/// database name. Returns whatever SynchronizeForm.Run reports.
	/// </summary>
	public static bool Synchronize(string publisher, string publication, string fileName)
	{
		string args =
			"-DistributorLogin ColibriClient -DistributorPassword PASSWORD_PLACEHOLDER -PublisherLogin ColibriClient -PublisherPassword PASSWORD_PLACEHOLDER " +
			" -SubscriberLogin ColibriClient -SubscriberPassword PASSWORD_PLACEHOLDER " +
			"-Publication " + QuoteArgument(publication) + "  -Publisher " + QuoteArgument(publisher) +
			"  -Subscriber " + QuoteArgument(BusinessLayer.SelratiaPersistenceManager.Instance.DataSource) +
			"  -Distributor " + QuoteArgument(publisher) + "  -PublisherDB " + QuoteArgument(publication) + "  -SubscriberDB " + QuoteArgument(BusinessLayer.SelratiaPersistenceManager.Instance.InitialCatalog) +
			" -PublisherSecurityMode 0  -OutputVerboseLevel 1  -SubscriberSecurityMode 0  -SubscriptionType 1 " +
			"-DistributorSecurityMode 0  -Validate 3  -ParallelUploadDownload 1";
		SynchronizeForm s = new SynchronizeForm();
		return s.Run(fileName, args);
	}
	/// <summary>
	/// Wraps the value in double quotes and escapes inner quotes with a backslash, and null becomes
	/// an empty string. For example, a"b becomes "a\"b".
	/// </summary>
	static string QuoteArgument(string value)
	{
		return "\"" + (value ?? string.Empty).Replace("\"", "\\\"") + "\"";
	}
	public static SqlServerListDS GetSeverNameList()
	{
		try
		{
			return GetLocalSqlServersFromServices();
		}
		catch (Exception exc)
		{
			Log?.Error("GetSeverNameList failed.", exc);
			return GetLocalSqlServersFromServices();
		}
	}
	/// <summary>
	/// Maps each service key to a server name. MSSQLSERVER, in any case, becomes "(local)", and
	/// MSSQL$SQLEXPRESS becomes "(local)\SQLEXPRESS". Other keys are ignored.
	/// </summary>
	static SqlServerListDS GetLocalSqlServersFromServices()
	{
		SqlServerListDS sqlServerListDS = new SqlServerListDS();

		RegistryKey localMachineKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet");

		// A missing key or a registry error is logged as fatal, and any rows added before the
		// failure are still returned.
		try
		{
			if (localMachineKey == null) { throw new Exception("Registry key SYSTEM\\CurrentControlSet is null!"); }

			RegistryKey servicesKey = localMachineKey.OpenSubKey("Services");

			if (servicesKey == null) { throw new Exception("Registry key Services is null!"); }

			string[] subKeyNames = servicesKey.GetSubKeyNames();

			foreach (string subKey in subKeyNames)
			{

				if (string.Equals(subKey, "MSSQLSERVER", StringComparison.CurrentCultureIgnoreCase))
				{
					sqlServerListDS.SqlServer.AddSqlServerRow("(local)");
				}
				else if (subKey.ToUpper().StartsWith("MSSQL$"))
				{
					sqlServerListDS.SqlServer.AddSqlServerRow(subKey.Replace("MSSQL$", "(local)\\"));
				}
			}

			localMachineKey.Close();
			servicesKey.Close();
		}
		catch (Exception exc)
		{
			Log?.Fatal("No SQL Server installed", exc);
		}

		return sqlServerListDS;
	}
}
