/*
 * Builds diagnostic text from DataSets, arbitrary object graphs and XML serialization, and manages
 * the log4net appenders that LoggerHelper exposes. Object dumping runs DumpObject into PrivDump,
 * which prints one indented line per value and hands reference objects to DumpType. DumpType
 * recurses back into PrivDump for every field and array element. The thread-static dumpPath list
 * holds the ancestors of the object being printed, so a reference back to an ancestor ends that
 * branch instead of looping. The log methods get the appenders through a LoggerHelper cast of the
 * service-locator instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz;
using log4net;
using log4net.Appender;

namespace Selratia.Biz.Diagnostics.Windows
{
  public static class DebugHelper
  {
    // Objects whose fields are being written on the current dump path; used to stop at back-references.
    [ThreadStatic]
    private static List<object> dumpPath;
    /// <summary>
    /// The full XML comes first, then one line per row as "firstColumnValue = RowState", e.g. "42 =
    /// Modified"; a table with no rows still gets its Begin/End lines.
    /// </summary>
    public static string DumpDataSet(DataSet dataSet)
    {
      StringBuilder stringBuilder = new StringBuilder(256);
      MemoryStream memoryStream = new MemoryStream();
      dataSet.WriteXml(memoryStream);
      stringBuilder.Append(Encoding.UTF8.GetString(memoryStream.ToArray()));
      stringBuilder.Append('\n');
      foreach (DataTable table in dataSet.Tables)
      {
        stringBuilder.Append("Begin DataTable: " + table.TableName).Append("\n");
        foreach (DataRow row in table.Rows)
        {
          try
          {
            // Reading ItemArray on a deleted row throws, so the fallback reads the first column's
            // Original version instead; if that also fails, a placeholder is written.
            stringBuilder.Append(row.ItemArray[0]);
          }
          catch (Exception)
          {
            try
            {
              stringBuilder.Append(row[table.Columns[0].ColumnName, DataRowVersion.Original]);
            }
            catch (Exception)
            {
              stringBuilder.Append("<No ID found>");
            }
          }
          stringBuilder.Append(" = ").Append(row.RowState).Append("\n");
        }

        stringBuilder.Append("End DataTable: " + table.TableName).Append("\n");
      }

      return stringBuilder.ToString();
    }

    /// <summary>
    /// Returns "" at once when the DataSet reports no errors. Otherwise each row with errors gives
    /// one line of the form "Set.Table:FirstCol=value:RowError:colA has msg," with one "has" entry
    /// per column in error.
    /// </summary>
    public static string DumpRowsWithErrors(DataSet dataSet)
    {
      if (!dataSet.HasErrors)
        return "";
      StringBuilder stringBuilder = new StringBuilder(256);
      foreach (DataTable table in dataSet.Tables)
      {
        if (table.HasErrors)
        {
          foreach (DataRow row in table.Rows)
          {
            if (row.HasErrors)
            {
              stringBuilder.Append(dataSet.DataSetName).Append(".");
              stringBuilder.Append(table.TableName).Append(":");
              stringBuilder.Append(table.Columns[0].ColumnName).Append("=").Append(row[0]).Append(":");
              stringBuilder.Append(row.RowError).Append(":");
              foreach (DataColumn getColumnsInError in row.GetColumnsInError())
                stringBuilder.Append(getColumnsInError.ColumnName).Append(" has ").Append(row.GetColumnError(getColumnsInError)).Append(",");

              stringBuilder.Append("\n");
            }
          }
        }
      }
      return stringBuilder.ToString();
    }

    public static string DumpObject(object obj)
    {
      if (obj is DataSet)
        return DumpDataSet(obj as DataSet);
      return DumpObject(obj, -1);
    }

    /// <summary>
    /// A negative maxLevel means no depth limit. Because PrivDump stops when level &gt;= maxLevel,
    /// maxLevel 0 yields an empty string and maxLevel 1 prints only the root line.
    /// </summary>
    public static string DumpObject(object obj, int maxLevel)
    {
      StringBuilder stringBuilder = new StringBuilder(10000);
      if (obj == null)
        return "Nothing";
      PrivDump(stringBuilder, obj, "[ObjectToDump]", 0, maxLevel, true);
      return stringBuilder.ToString();
    }

    /// <summary>
    /// The serializer is built for the runtime type, so a null obj throws here, and the type must
    /// be one XmlSerializer can handle.
    /// </summary>
    public static string DumpObjectToXmlString(object obj)
    {
      XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
      MemoryStream memoryStream = new MemoryStream();
      xmlSerializer.Serialize(memoryStream, obj);
      return Encoding.UTF8.GetString(memoryStream.ToArray());
    }

    /// <summary>
    /// A null return means either that no such instance field exists on the runtime type or that
    /// the field holds null; callers cannot tell these apart.
    /// </summary>
    public static object GetFieldValue(object obj, string fieldName)
    {
      FieldInfo field = obj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (field == null)
        return null;
      return field.GetValue(obj);
    }

    /// <summary>
    /// Output line format: level 3 gets the prefix "||+", so "||+name = value". With dumpLinebreak
    /// false, only "value;" is written, which keeps value-type array elements on one line. A
    /// ToString of "\0" is written as "\\0". Objects whose direct base type is ValueType stop after
    /// their line. Only ancestors are checked for cycles: the finally removes obj again, so an
    /// object reached by two separate paths is dumped both times.
    /// </summary>
    private static void PrivDump(StringBuilder sb, object obj, string objName, int level, int maxLevel, bool dumpLinebreak)
    {
      if (obj == null || maxLevel >= 0 && level >= maxLevel)
        return;
      StringBuilder stringBuilder = new StringBuilder(1024);
      for (int index = 0; index < level; ++index)
        stringBuilder.Append(index < level - 1 ? "|" : "+");
      Type type = obj.GetType();
      string text = obj.ToString();
      sb.Append(!dumpLinebreak ? "" : stringBuilder.ToString()).Append(!dumpLinebreak ? "" : objName).Append(!dumpLinebreak ? "" : " = ").Append(text == "\0" ? "\\0" : text).Append(!dumpLinebreak ? ";" : Environment.NewLine);
      if (obj.GetType().BaseType == typeof (ValueType))
        return;
      if (dumpPath == null)
        dumpPath = new List<object>();
      foreach (object pathObj in dumpPath)
        if (ReferenceEquals(pathObj, obj))
          return;
      dumpPath.Add(obj);
      try
      {
        DumpType(sb, obj, level, type, maxLevel);
      }
      finally
      {
        dumpPath.RemoveAt(dumpPath.Count - 1);
      }
    }

    /// <summary>
    /// Fields come from the runtime type with public and non-public instance flags. Arrays also get
    /// their elements. Value-type elements go inline and are closed by one newline after the loop.
    /// Any exception while walking the array is swallowed, which leaves the output cut short.
    /// </summary>
    private static void DumpType(StringBuilder sb, object obj, int level, Type t, int maxlevel)
    {
      FieldInfo[] fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (t == typeof (Delegate))
        return;
      foreach (FieldInfo fieldInfo in fields)
        PrivDump(sb, fieldInfo.GetValue(obj), fieldInfo.Name, level + 1, maxlevel, true);
      bool flag = false;
      if (!(obj is Array))
        return;
      try
      {
        Array array = (Array) obj;
        int index = 0;
        foreach (object obj1 in array)
        {
          if (obj1 is ValueType)
          {
            PrivDump(sb, obj1, "[" + index + "]", level + 1, maxlevel, false);
            flag = true;
          }
          else
            PrivDump(sb, array.GetValue(index), "[" + index + "]", level + 1, maxlevel, true);
          ++index;
        }
        if (!flag)
          return;
        sb.Append(Environment.NewLine);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Lossy is switched off around Flush so the buffered events are actually sent on, then
    /// restored. Any failure, including the cast when another ILoggerHelper is registered, is
    /// ignored.
    /// </summary>
    public static void FlushDebugBuffer()
    {
      try
      {
        if (((LoggerHelper) ServiceLocator.ObjectFactory.Create<ILoggerHelper>()).GetOurBufferingForwardingAppender() is not { } ourBufferingForwardingAppender)
          return;
        bool lossy = ourBufferingForwardingAppender.Lossy;
        ourBufferingForwardingAppender.Lossy = false;
        ourBufferingForwardingAppender.Flush();
        ourBufferingForwardingAppender.Lossy = lossy;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The flush comes first so buffered events reach the file before it is reset. The reset
    /// reactivates the rolling appender, which reopens its file according to its configured
    /// options. Unlike FlushDebugBuffer, this method has no try block, so a failed cast throws to
    /// the caller.
    /// </summary>
    public static void ClearLogFile()
    {
      FlushDebugBuffer();
      if (((LoggerHelper) ServiceLocator.ObjectFactory.Create<ILoggerHelper>()).GetOurRollingFileAppender() is not { } ourRollingFileAppender || !File.Exists(ourRollingFileAppender.File))
        return;
      ourRollingFileAppender.ActivateOptions();
    }
  }
}
