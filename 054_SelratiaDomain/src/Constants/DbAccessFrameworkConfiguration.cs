/*
 * Represents the allowed values of the database access framework setting as three fixed instances
 * wrapping the strings in Enum, with ConfigFileKey naming the configuration key. Instances convert
 * implicitly to their string, so they can stand in wherever the configured text is expected.
 */
using System;

namespace Selratia.Domain.Constants
{
  public class DbAccessFrameworkConfiguration
  {
    public class Enum
    {
      public const string Ef6 = "Ef6";
      public const string Ef7 = "Ef7";
      public const string NHibernate = "NHibernate";
    }

    public static readonly DbAccessFrameworkConfiguration Ef6 = new DbAccessFrameworkConfiguration(Enum.Ef6);
    public static readonly DbAccessFrameworkConfiguration Ef7 = new DbAccessFrameworkConfiguration(Enum.Ef7);
    public static readonly DbAccessFrameworkConfiguration NHibernate = new DbAccessFrameworkConfiguration(Enum.NHibernate);

    private readonly string dbAccessFramework;

    /// <summary>
    /// Private, so the three static instances are the only ones.
    /// </summary>
    private DbAccessFrameworkConfiguration(string dbAccessFramework)
    {
      this.dbAccessFramework = dbAccessFramework;
    }

    public static string ConfigFileKey => "DbAccessFramework";


    public override string ToString()
    {
      return dbAccessFramework;
    }

    /// <summary>
    /// Calls ToString on the argument, so converting a null reference throws
    /// NullReferenceException.
    /// </summary>
    public static implicit operator string(DbAccessFrameworkConfiguration dbAccessFramework)
    {
      return dbAccessFramework.ToString();
    }
  }
}
