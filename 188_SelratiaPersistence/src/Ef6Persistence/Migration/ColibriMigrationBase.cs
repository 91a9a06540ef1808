/*
 * Reads an SQL script embedded in this assembly and runs it on the given database context.
 * Subclasses supply the Up and Down steps and call ExecuteSqlScript from them.
 */
using Selratia.Persistence.Ef6Persistence.Interfaces;
using System;
using System.IO;
using System.Reflection;

namespace Selratia.Persistence.Ef6Persistence.Migration
{
   internal abstract class ColibriMigrationBase
   {
      public abstract void Up();
      public abstract void Down();

      protected void ExecuteSqlScript(IEf6DbContext ctx, string scriptFilename)
      {
         string sqlScript;

         var assembly = Assembly.GetExecutingAssembly();

         // Resource names are namespace-qualified. For example, a schema script "A.sql" resolves
         // to Selratia.Persistence.Ef6Persistence.Migration.SchemaMigrations.A.sql. A missing
         // resource throws, and an empty script is skipped.
         string fullQualifiedFileName = typeof(ColibriMigrationBase).Namespace + "." + scriptFilename;
         using (Stream stream = assembly.GetManifestResourceStream(fullQualifiedFileName))
         {
            if (stream != null)
            {
               using (StreamReader reader = new StreamReader(stream))
               {
                  sqlScript = reader.ReadToEnd();
               }
            }
            else
            {
               throw new Exception("Could not execute SQL-Script '" + scriptFilename + "'");
            }
         }

         if (sqlScript != "")
         {
			 ctx.Database.ExecuteSqlCommand(sqlScript);
         }
      }
   }
}
