/*
 * Wraps the default log4net repository, which is cast to Hierarchy throughout. It reads and sets
 * the repository threshold and raises LogLevelChanged after each set. Appenders are found by name
 * on the root logger: "BufferingForwardingAppender" directly, and "RollingFileAppender" inside
 * "ForwardingAppender". A getter returns null when the configuration lacks the named appender. It
 * also picks a writable log file path and writes detailed exception logs.
 */
using System;
using System.Collections;
using System.Text;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces;
using Selratia.Framework.Abstractions.Logging;
using Selratia.Framework.Interfaces;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Selratia.Services.Legacy.Filesystem;
using System.IO;
using System.Reflection;
using FrameworkLogLevel = Selratia.Framework.Abstractions.Logging.ColibriLogLevel;

namespace Selratia.Biz.Diagnostics.Windows
{
  public class LoggerHelper : ILoggerHelper, ILogLevelRetriever
  {
    public event LogLevelChangedHandler LogLevelChanged;

    public SelratiaLogLevel CurrentLogLevel
    {
      get
      {
        // Thresholds that are not one of the seven standard levels come back as Off.
        return SelratiaLogLevel.FromLog4Net(((Hierarchy)LogManager.GetRepository()).Threshold);
      }
    }

    private void OnLogLevelChanged(SelratiaLogLevel newLevel)
    {
      if (this.LogLevelChanged == null)
        return;
      this.LogLevelChanged(newLevel);
    }

    /// <summary>
    /// Keys are log4net level names such as "DEBUG". The SortedList indexer returns null for an
    /// unknown name, and its default comparer is case-sensitive.
    /// </summary>
    private readonly SortedList levelCollection = new SortedList();
    /// <summary>
    /// Ordered from least to most verbose. GetLogLevelCollection returns this array instance
    /// itself.
    /// </summary>
    private readonly object[] ourLogLevelNames = new object[7]
    {
      Level.Off.Name,
      Level.Fatal.Name,
      Level.Error.Name,
      Level.Warn.Name,
      Level.Info.Name,
      Level.Debug.Name,
      Level.All.Name
    };

    public LoggerHelper()
    {
      levelCollection.Add(Level.Off.Name, Level.Off);
      levelCollection.Add(Level.Fatal.Name, Level.Fatal);
      levelCollection.Add(Level.Error.Name, Level.Error);
      levelCollection.Add(Level.Warn.Name, Level.Warn);
      levelCollection.Add(Level.Info.Name, Level.Info);
      levelCollection.Add(Level.Debug.Name, Level.Debug);
      levelCollection.Add(Level.All.Name, Level.All);
    }

    /// <summary>
    /// A name not in levelCollection, such as "Debug" instead of "DEBUG", sets the threshold to
    /// Off. The event fires on every call, even when the level does not change.
    /// </summary>
    public void SetLogLevel(string level)
    {
      var repository = (Hierarchy)LogManager.GetRepository();
      if (levelCollection[level] != null)
        repository.Threshold = (Level)levelCollection[level];
      else
        repository.Threshold = Level.Off;
      OnLogLevelChanged(SelratiaLogLevel.FromLog4Net(repository.Threshold));
    }

    public string GetLoggingFile()
    {
      return GetLoggingFile("selratia_log.txt");
    }

    /// <summary>
    /// The file is kept only if its directory allows creating and writing files and, when it
    /// exists, the file allows both too. Otherwise the method tries the temp folder plus fileName.
    /// If that also fails, it uses a random temp name. The chosen path is then assigned to the
    /// appender. The method returns null when no rolling appender exists.
    /// </summary>
    public string GetLoggingFile(string fileName)
    {
      var ourRollingFileAppender = this.GetOurRollingFileAppender();
      if (ourRollingFileAppender == null)
        return null;
      var file = ourRollingFileAppender.File;
      var userFileAccessRights1 = new UserFileAccessRights(Path.GetDirectoryName(file));
      var userFileAccessRights2 = !System.IO.File.Exists(file) ? null : new UserFileAccessRights(file);
      if (!userFileAccessRights1.CanCreateFiles || !userFileAccessRights1.CanWrite || userFileAccessRights2 != null && (!userFileAccessRights2.CanWrite || !userFileAccessRights2.CanCreateFiles))
      {
        file = Path.GetTempPath() + fileName;
        userFileAccessRights1 = new UserFileAccessRights(Path.GetDirectoryName(file));
        userFileAccessRights2 = !System.IO.File.Exists(file) ? null : new UserFileAccessRights(file);
        // If executing user has no access rights for original file, then try to create new file in user's temp path
        if (!userFileAccessRights1.CanCreateFiles || !userFileAccessRights1.CanWrite || userFileAccessRights2 != null && (!userFileAccessRights2.CanWrite || !userFileAccessRights2.CanCreateFiles))
        {
          // Second fallback: a random name in the temp folder, e.g. "selratia_123456log.txt".
          file = Path.GetTempPath() + "selratia_" + new Random().Next().ToString() + "log.txt";
        }
        ourRollingFileAppender.File = file;
      }

      return file;
    }

    public RollingFileAppender GetOurRollingFileAppender()
    {
      var ourForwardingAppender = GetOurForwardingAppender();
      if (ourForwardingAppender == null)
        return null;
      return ourForwardingAppender.GetAppender("RollingFileAppender") as RollingFileAppender;
    }

    public BufferingForwardingAppender GetOurBufferingForwardingAppender()
    {
      return ((Hierarchy)LogManager.GetRepository()).Root.GetAppender("BufferingForwardingAppender") as BufferingForwardingAppender;
    }

    private static ForwardingAppender GetOurForwardingAppender()
    {
      return ((Hierarchy)LogManager.GetRepository()).Root.GetAppender("ForwardingAppender") as ForwardingAppender;
    }

    /// <summary>
    /// Level.ToString gives the log4net name, e.g. "DEBUG", not the mixed-case SelratiaLogLevel
    /// name.
    /// </summary>
    public string GetActualLogLevelDisplayName()
    {
      return ((Hierarchy) LogManager.GetRepository()).Threshold.ToString();
    }

    public object[] GetLogLevelCollection()
    {
      return ourLogLevelNames;
    }

    /// <summary>
    /// exception must not be null. The output is the message with the exception, then the inner
    /// exception twice (once under a fixed label and once under its own message), then one
    /// "Name=value" line per readable public property of the exception's runtime type, then its
    /// Data entries. A null logger makes the method do nothing.
    /// </summary>
    public void LogException(IColibriLogger logger, object message, Exception exception)
    {
      if (logger is null)
        return;
      logger.Error(message != null ? message.ToString() : null, exception);
      if (exception.InnerException != null)
      {
        try
        {
          logger.Error("inner exception logging:", exception.InnerException);
          logger.Error(exception.InnerException.Message, exception.InnerException);
        }
        catch (Exception ex)
        {
          logger.Error("!Problem with inner exception logging: context:" + (message != null ? message.ToString() : null), ex);
        }
      }

      var properties = exception.GetType().GetProperties();
      if (properties.Length != 0)
      {
        var stringBuilder = new StringBuilder(properties.Length * 40);
        foreach (var propertyInfo in properties)
        {
          if (propertyInfo.CanRead)
          {
            stringBuilder.Append(propertyInfo.Name).Append("=");
            stringBuilder.Append(propertyInfo.GetValue(exception, null)).Append("\n");
          }
        }
        logger.Error(stringBuilder.ToString());
      }
      if (exception.Data.Count > 0)
      {
        var stringBuilder = new StringBuilder(properties.Length * 40);
        foreach (DictionaryEntry entry in exception.Data)
          stringBuilder.Append(entry.Key?.ToString() + " = " + entry.Value?.ToString());
        logger.Error(stringBuilder.ToString());
      }
    }

    /// <summary>
    /// Matches on the mixed-case names from SelratiaLogLevel.ToString. Any other name falls back to
    /// Info.
    /// </summary>
    public FrameworkLogLevel GetLogLevel()
    {
      switch (this.CurrentLogLevel.ToString())
      {
        case "Off":
          return FrameworkLogLevel.Off;
        case "Fatal":
          return FrameworkLogLevel.Fatal;
        case "Error":
          return FrameworkLogLevel.Error;
        case "Warn":
          return FrameworkLogLevel.Warn;
        case "Info":
          return FrameworkLogLevel.Info;
        case "Debug":
          return FrameworkLogLevel.Debug;
        case "All":
          return FrameworkLogLevel.All;
        default:
          return FrameworkLogLevel.Info;
      }
    }
  }
}
