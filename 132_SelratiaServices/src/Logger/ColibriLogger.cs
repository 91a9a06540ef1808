/*
 * Wraps a log4net logger behind log4net's ILog and the application's logger-singleton interface,
 * and turns non-string messages into text before they reach log4net. The constructor that takes a
 * configuration runs log4net setup for the whole process, guarded by a static lock and a static
 * flag. Configure picks the configuration source and collects status lines, which are logged only
 * after setup has finished. Each logging overload forwards to the wrapped log through DumpObject,
 * which passes strings through, serializes models, filter sets and collections of models to JSON,
 * and falls back to ToString. Several overloads are virtual so a subclass can act after the base
 * call.
 */
namespace Selratia.Services.Logger;

using System.Collections;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.ColibriPaths;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Services.Serialization;
using Microsoft.Extensions.Configuration;

public class ColibriLogger : log4net.ILog, Domain.Interfaces.Services.IColibriLoggerSingleton
{
	/// <summary>
	/// Wrapped log4net logger that every overload forwards to; it is assigned once in the
	/// constructor and is visible to subclasses.
	/// </summary>
	protected readonly log4net.ILog Log;
	/// <summary>
	/// Static, so all instances share it; it becomes true only after Configure and the logging of
	/// its status lines both finish without throwing.
	/// </summary>
	private static bool isConfigured;
	/// <summary>
	/// Serializes first-time setup, so two instances built at the same moment cannot both run
	/// Configure.
	/// </summary>
	private static readonly LockObject ConfigurationLock = new ();

	/// <summary>
	/// Constructor used by the dependency injection container; the first instance that receives a
	/// non-null configuration triggers log4net setup.
	/// </summary>
	[DInjectAttribute]
	public ColibriLogger(IConfiguration configuration) : this(log4net.LogManager.GetLogger(typeof(ColibriLogger)), configuration)
	{
	}

	/// <summary>
	/// Passes a null configuration, so this instance never triggers setup and uses whatever
	/// configuration log4net already has.
	/// </summary>
	public ColibriLogger() : this(log4net.LogManager.GetLogger(typeof(ColibriLogger)), null)
	{
	}

	public ColibriLogger(log4net.ILog log, IConfiguration? configuration)
	{
		this.Log = log;

		lock (ConfigurationLock)
		{
			// Setup is skipped when an earlier instance has already completed it or when no
			// configuration was given; the logger still works with log4net's current state.
			if (isConfigured || configuration == null)
			{
				return;
			}

			// We defer logging messages until AFTER logging is configured, to avoid null reference exceptions
			List<string> messages = new();

			try
			{
				// Status lines are collected here instead of being logged inside Configure, and
				// they are written through Info only after Configure returns.
				Configure(configuration, messages);

				foreach (var message in messages)
				{
					this.Info(message);
				}

				// Set after the status lines are logged, so a throw anywhere above leaves the flag
				// false and the next constructed instance retries the whole setup.
				isConfigured = true;
			}
			catch (Exception ex)
			{
				// Logging cannot be relied on at this point, so the failure goes to standard error
				// before it is rethrown to whoever constructed the logger.
				Console.Error.WriteLine("Failed to configure logging: " + ex.Message);
				throw;
			}
		}
	}

	/// <summary>
	/// Fills the LogPath global property if it is empty. It then configures log4net from the first
	/// source that is available, in this order: a log4net section in the app configuration file,
	/// XML text under the Log4NetConfig key, a log4net.config file found from the assembly
	/// location, and finally the log4net.config resource embedded in this assembly. One status line
	/// for the chosen source is appended to messagesOut.
	/// </summary>
	private static void Configure(IConfiguration configuration, IList<string> messagesOut)
	{
		string? logPath = log4net.GlobalContext.Properties["LogPath"] as string;

		// SW-1033 Sometimes log4net cannot resolve ${user.profile}. Hard code this. At least the problem appears be due to the keychain being locked AND the executing session being redirected.
		if (string.IsNullOrWhiteSpace(logPath))
		{
			var appLogFilename = ColibriLogFileNameProvider.LogFileNames.Application;
			var userConfigurationPath = ColibriPathProvider.Paths.UserConfigurationPath;
			// Without a user configuration path, only the bare application log file name is
			// stored; otherwise the name is placed inside that folder.
			logPath = string.IsNullOrWhiteSpace(userConfigurationPath)
					  ? appLogFilename
					  : System.IO.Path.Combine(userConfigurationPath, appLogFilename);
			// Stored before any XmlConfigurator call below, so configuration read afterwards
			// already finds a LogPath value.
			log4net.GlobalContext.Properties["LogPath"] = logPath;
		}

		if (System.Configuration.ConfigurationManager.GetSection("log4net") != null)
		{
			log4net.Config.XmlConfigurator.Configure();
			messagesOut.Add("Logging configured using app settings.");
		}
		else
		{
			var log4NetConfig = configuration["Log4NetConfig"];
			if (!string.IsNullOrEmpty(log4NetConfig))
			{
				// The XML text is encoded as UTF-8 bytes because this XmlConfigurator overload
				// reads from a stream.
				using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(log4NetConfig)))
				{
					log4net.Config.XmlConfigurator.Configure(stream);
					messagesOut.Add("Logging configured using Log4NetConfig property.");
				}
			}
			else
			{
				var codeBase = Assembly.GetExecutingAssembly().Location;
				var exePath = Path.GetDirectoryName(codeBase) ?? "";
				// Matches a drive-letter path up to, but not including, the first run of
				// backslashes that is followed by bin, and skips a drive letter directly preceded
				// by fil. Example: for C:\src\app\bin\Debug the match is C:\src\app.
				Regex pathFinder = new Regex(@"(?<!fil)[A-Za-z]:\\+[\S\s]*?(?=\\+bin)");

				// With the example above, this checks C:\src\app\log4net.config; when the regex
				// finds nothing the match is empty and the checked path is just \log4net.config.
				var externalFilename = pathFinder.Match(exePath).Value + "\\log4net.config";
				if (File.Exists(externalFilename))
				{
					log4net.Config.XmlConfigurator.Configure(new FileInfo(externalFilename));
					messagesOut.Add("Logging configured using log4net.config from sources or install directory.");
				}
				else
				{
					// The resource name is this class's namespace plus .log4net.config, so moving
					// either the class or the resource to another namespace breaks this lookup.
					log4net.Config.XmlConfigurator.Configure(Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(ColibriLogger).Namespace + ".log4net.config"));
					messagesOut.Add("Logging configured using assembly manifest resource.");
				}
			}
		}
	}

	public bool IsDebugEnabled => this.Log.IsDebugEnabled;

	public bool IsErrorEnabled => this.Log.IsErrorEnabled;

	public bool IsFatalEnabled => this.Log.IsFatalEnabled;

	public bool IsInfoEnabled => this.Log.IsInfoEnabled;

	public bool IsWarnEnabled => this.Log.IsWarnEnabled;

	/// <summary>
	/// Debug overloads check the level before calling DumpObject, so JSON serialization is skipped
	/// when debug output is off; the other levels always convert their arguments before log4net
	/// filters them.
	/// </summary>
	public void Debug(object message)
	{
		if (this.IsDebugEnabled)
		{
			this.Log.Debug(DumpObject(message));
		}
	}

	public void Debug(object message, Exception exception)
	{
		if (this.Log.IsDebugEnabled)
		{
			this.Log.Debug(DumpObject(message), exception);
		}
	}

	/// <summary>
	/// Each argument is converted separately, so placeholders such as {0} receive the JSON or
	/// ToString text rather than the raw object.
	/// </summary>
	public void DebugFormat(IFormatProvider formatProvider, string format, params object[] args)
	{
		if (this.Log.IsDebugEnabled)
		{
			this.Log.DebugFormat(formatProvider, format, DumpObject(args));
		}
	}

	public void DebugFormat(string format, object arg0)
	{
		if (this.Log.IsDebugEnabled)
		{
			this.Log.DebugFormat(format, DumpObject(arg0));
		}
	}

	public void DebugFormat(string format, object arg0, object arg1)
	{
		if (this.Log.IsDebugEnabled)
		{
			this.Log.DebugFormat(format, DumpObject(arg0), DumpObject(arg1));
		}
	}

	public void DebugFormat(string format, object arg0, object arg1, object arg2)
	{
		if (this.Log.IsDebugEnabled)
		{
			this.Log.DebugFormat(format, DumpObject(arg0), DumpObject(arg1), DumpObject(arg2));
		}
	}

	public void DebugFormat(string format, params object[] args)
	{
		if (this.Log.IsDebugEnabled)
		{
			this.Log.DebugFormat(format, DumpObject(args));
		}
	}

	public virtual void Error(object message)
	{
		this.Log.Error(DumpObject(message));
	}

	public virtual void Error(object message, Exception exception)
	{
		this.Log.Error(DumpObject(message), exception);
	}

	public void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args)
	{
		this.Log.ErrorFormat(formatProvider, format, DumpObject(args));
	}

	public virtual void ErrorFormat(string format, object arg0)
	{
		this.Log.ErrorFormat(format, DumpObject(arg0));
	}

	public virtual void ErrorFormat(string format, object arg0, object arg1)
	{
		this.Log.ErrorFormat(format, DumpObject(arg0), DumpObject(arg1));
	}

	public virtual void ErrorFormat(string format, object arg0, object arg1, object arg2)
	{
		this.Log.ErrorFormat(format, DumpObject(arg0), DumpObject(arg1), DumpObject(arg2));
	}

	public virtual void ErrorFormat(string format, params object[] args)
	{
		this.Log.ErrorFormat(format, DumpObject(args));
	}

	public void Fatal(object message)
	{
		this.Log.Fatal(DumpObject(message));
	}

	public void Fatal(object message, Exception exception)
	{
		this.Log.Fatal(DumpObject(message), exception);
	}

	public void FatalFormat(IFormatProvider formatProvider, string format, params object[] args)
	{
		this.Log.FatalFormat(formatProvider, format, DumpObject(args));
	}

	public void FatalFormat(string format, object arg0)
	{
		this.Log.FatalFormat(format, DumpObject(arg0));
	}

	public void FatalFormat(string format, object arg0, object arg1)
	{
		this.Log.FatalFormat(format, DumpObject(arg0), DumpObject(arg1));
	}

	public void FatalFormat(string format, object arg0, object arg1, object arg2)
	{
		this.Log.FatalFormat(format, DumpObject(arg0), DumpObject(arg1), DumpObject(arg2));
	}

	public void FatalFormat(string format, params object[] args)
	{
		this.Log.FatalFormat(format, DumpObject(args));
	}

	public virtual void Info(object message)
	{
		this.Log.Info(DumpObject(message));
	}

	public virtual void Info(object message, Exception exception)
	{
		this.Log.Info(DumpObject(message), exception);
	}

	public void InfoFormat(IFormatProvider formatProvider, string format, params object[] args)
	{
		this.Log.InfoFormat(formatProvider, format, DumpObject(args));
	}

	public virtual void InfoFormat(string format, object arg0)
	{
		this.Log.InfoFormat(format, DumpObject(arg0));
	}

	public virtual void InfoFormat(string format, object arg0, object arg1)
	{
		this.Log.InfoFormat(format, DumpObject(arg0), DumpObject(arg1));
	}

	public virtual void InfoFormat(string format, object arg0, object arg1, object arg2)
	{
		this.Log.InfoFormat(format, DumpObject(arg0), DumpObject(arg1), DumpObject(arg2));
	}

	public virtual void InfoFormat(string format, params object[] args)
	{
		this.Log.InfoFormat(format, DumpObject(args));
	}

	public void Warn(object message)
	{
		this.Log.Warn(DumpObject(message));
	}

	public void Warn(object message, Exception exception)
	{
		this.Log.Warn(DumpObject(message), exception);
	}

	public void WarnFormat(IFormatProvider formatProvider, string format, params object[] args)
	{
		this.Log.WarnFormat(formatProvider, format, DumpObject(args));
	}

	public void WarnFormat(string format, object arg0)
	{
		this.Log.WarnFormat(format, DumpObject(arg0));
	}

	public void WarnFormat(string format, object arg0, object arg1)
	{
		this.Log.WarnFormat(format, DumpObject(arg0), DumpObject(arg1));
	}

	public void WarnFormat(string format, object arg0, object arg1, object arg2)
	{
		this.Log.WarnFormat(format, DumpObject(arg0), DumpObject(arg1), DumpObject(arg2));
	}

	public void WarnFormat(string format, params object[] args)
	{
		this.Log.WarnFormat(format, DumpObject(args));
	}

	/// <summary>
	/// Passes the exception itself as the message, without going through DumpObject.
	/// </summary>
	public void LogException(Exception e) => this.Log.Error(e);

	public log4net.Core.ILogger Logger => this.Log.Logger;

	/// <summary>
	/// Returns a new array of the same length, with each element converted by the single-object
	/// overload; the caller's array is not modified.
	/// </summary>
	private static object[] DumpObject(object[] messages)
	{
		var result = new object[messages.Length];
		for (var i = 0; i < messages.Length; i++)
		{
			result[i] = DumpObject(messages[i]);
		}

		return result;
	}

	/// <summary>
	/// Strings are returned unchanged, and ModelBase and FilterSet instances are serialized with
	/// the clipboard-export JSON context. Any other value gives its ToString text, and null gives
	/// null.
	/// </summary>
	private static string DumpObject(object message)
	{
		if (message is string text)
		{
			return text;
		}

		// A new serializer is created for every non-string message.
		var serializationManager = new NewtonsoftJsonSerialization();

		if (message is ModelBase model)
		{
			return serializationManager.Serialize(model, SerializationContext.ClipboardExport);
		}

		if (message is FilterSet filterSet)
		{
			return serializationManager.Serialize(filterSet, SerializationContext.ClipboardExport);
		}

		// Only the first generic argument of the runtime type is inspected. Example: a List of a
		// ModelBase subclass becomes JSON, but an array of the same models has no generic
		// arguments and falls through to ToString; for a dictionary, only the key type decides.
		if (message is IEnumerable)
		{
			var type = message.GetType().GetGenericArguments().FirstOrDefault();
			if (type is not null && typeof(ModelBase).IsAssignableFrom(type))
			{
				return serializationManager.Serialize(message, SerializationContext.ClipboardExport);
			}
		}

		return message?.ToString();
	}
}
