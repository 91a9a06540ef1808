/*
 * Extends the application logger for tests in two ways. It applies a separate one-time log4net
 * setup that gives the run its own log file name, and it copies error and info messages to a
 * listener kept per async flow. Each overridden method first logs through the base class and then
 * records into the current listener, if one is set. Only the Error, ErrorFormat, Info and
 * InfoFormat overloads that the base class marks virtual are recorded; Warn, Fatal, Debug and the
 * format-provider overloads are not.
 */
namespace Selratia.Services.Logger;

using System.Configuration;
using System.Reflection;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Extensions;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Synchronization;
using Selratia.Services.Serialization;
using Microsoft.Extensions.Configuration;
using Enumerable = System.Linq.Enumerable;

public class ColibriLoggerTesting : ColibriLogger
{
	private static readonly LockObject ConfigurationLockForTesting = new ();

	/// <summary>
	/// AsyncLocal gives each async flow its own listener: a value set in one test is visible to
	/// code and tasks started from that flow, but not to tests running alongside it.
	/// </summary>
	private static readonly AsyncLocal<ColibriTestingLoggerListener?> Listener = new ();
	/// <summary>
	/// Static flag kept separate from the base class's, so test setup runs on the first
	/// construction whether base setup was skipped or already done.
	/// </summary>
	private static bool isConfiguredForTesting;

	public static ColibriTestingLoggerListener? ColibriTestingLoggerListener
	{
		get => Listener.Value;
		set => Listener.Value = value;
	}

	public ColibriLoggerTesting(log4net.ILog log) : this(log, null)
	{
	}

	/// <summary>
	/// The base constructor runs first and may already configure log4net when a configuration is
	/// passed; test setup then configures log4net again.
	/// </summary>
	public ColibriLoggerTesting(log4net.ILog log, IConfiguration? configuration) : base(log, configuration)
	{
		if (isConfiguredForTesting)
		{
			return;
		}

		lock (ConfigurationLockForTesting)
		{
			ConfigureForTesting();
			isConfiguredForTesting = true;
		}
	}

	private static void ConfigureForTesting()
	{
		if (System.Configuration.ConfigurationManager.GetSection("log4net") != null)
		{
			log4net.Config.XmlConfigurator.Configure();
		}
		else
		{
			var assembly = Assembly.GetExecutingAssembly();
			var baseNamespace = typeof(ColibriLoggerTesting).Namespace;
			log4net.Config.XmlConfigurator.Configure(
				assembly.GetManifestResourceStream(baseNamespace + ".log4net.config"));

			var logPath = log4net.GlobalContext.Properties["LogPath"] as string;
			if (string.IsNullOrWhiteSpace(logPath))
			{
				logPath = "colibri_log.txt";
			}

			// Characters 1 to 5 of the GUID string form the suffix. Example: with LogPath
			// colibri_log.txt and a GUID string starting 0a1b2c3d, the new path is
			// colibri_log_a1b2c.txt; a path that does not end in .txt gets the suffix appended
			// directly, with no underscore.
			var uniqueSuffix = SequentialGuidCreator.NewGuid().ToString().Substring(1, 5);
			var newPath = logPath.EndsWith(".txt") ? logPath.Substring(0, logPath.Length - 4) + "_" + uniqueSuffix + ".txt" : logPath + uniqueSuffix;
			log4net.GlobalContext.Properties["LogPath"] = newPath;
		}
	}

	public override void Error(object message)
	{
		base.Error(message);
		// Records the original message object, not the serialized text that the base call wrote.
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddError(message);
	}

	public override void Error(object message, Exception exception)
	{
		base.Error(message, exception);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddError(message);
	}

	public override void ErrorFormat(string format, object arg0, object arg1, object arg2)
	{
		base.ErrorFormat(format, arg0, arg1, arg2);
		// Format overloads record the format template rather than the formatted text, so
		// ContainsError has to search for a fragment of the template.
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddError(format);
	}

	public override void ErrorFormat(string format, params object[] args)
	{
		base.ErrorFormat(format, args);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddError(format);
	}

	public override void Info(object message)
	{
		base.Info(message);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddInfo(message);
	}

	public override void Info(object message, Exception exception)
	{
		base.Info(message, exception);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddInfo(message);
	}

	public override void InfoFormat(string format, params object[] args)
	{
		base.InfoFormat(format, args);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddInfo(format);
	}

	public override void InfoFormat(string format, object arg0)
	{
		base.InfoFormat(format, arg0);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddInfo(format);
	}

	public override void InfoFormat(string format, object arg0, object arg1)
	{
		base.InfoFormat(format, arg0, arg1);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddInfo(format);
	}

	public override void InfoFormat(string format, object arg0, object arg1, object arg2)
	{
		base.InfoFormat(format, arg0, arg1, arg2);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddInfo(format);
	}

	/// <summary>
	/// These two overloads record to the error queue.
	/// </summary>
	public override void ErrorFormat(string format, object arg0)
	{
		base.ErrorFormat(format, arg0);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddError(format);
	}

	public override void ErrorFormat(string format, object arg0, object arg1)
	{
		base.ErrorFormat(format, arg0, arg1);
		ColibriLoggerTesting.ColibriTestingLoggerListener?.AddError(format);
	}
}
