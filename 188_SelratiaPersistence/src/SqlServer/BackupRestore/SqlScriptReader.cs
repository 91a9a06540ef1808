using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Splits a SQL Server script into batches at lines that are exactly GO, skipping comments.
    /// </summary>
    public class SqlScriptReader
    {
        private IColibriLogger logger;

        public SqlScriptReader(IColibriLogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        ///     Read a stream and identify each statement (Sql Server uses "GO" as the delimiter).
        /// </summary>
        /// <param name="stream">Stream with the script data.</param>
        /// <returns>List of Sql scripts to execute.</returns>
        public IReadOnlyCollection<string> ReadStreamIntoSqlScripts(Stream stream)
        {
            // The reader is not disposed, so the stream stays open for the caller.
            ArgumentNullException.ThrowIfNull(stream, nameof(stream));

            try
            {
                var isInComment = false;
                var scriptStore = new List<string>();

                var streamReader = new StreamReader(stream);
                var currentScriptBuilder = new StringBuilder(200);

                var line = "";

                // The loop ends after ReadLine returns null; that null is skipped by the empty
                // check and the condition then fails.
                while (line != null)
                {
                    line = streamReader.ReadLine();

                    if (string.IsNullOrEmpty(line))
                    {
                        // optimization: empty lines anyhow dont matter - shorter steps to get to line!.
                        continue;
                    }

                    line = line.Trim();

                    // Only whole-line "--" comments are dropped; trailing comments after code stay
                    // in the batch.
                    if (line.StartsWith("--"))
                    {
                        continue;
                    }

                    if (!isInComment)
                    {
                        isInComment = line.StartsWith("/*");
                    }

                    if (!isInComment)
                    {
                        // Case-insensitive, and "GO 5" style repeat counts are not recognised as
                        // separators.
                        if (line.ToUpper() == "GO")
                        {
                            // store the script. 
                            if (currentScriptBuilder.Length > 0)
                            {
                                scriptStore.Add(currentScriptBuilder.ToString());
                            }

                            // erase everything as a new script has just started.
                            line = "";
                            currentScriptBuilder.Length = 0;
                        }
                        else
                        {
                            // create a new line in a existing script before adding the new line.
                            if (currentScriptBuilder.Length > 0)
                            {
                                currentScriptBuilder.Append("\n");
                            }

                            currentScriptBuilder.Append(line);
                        }
                    }

                    if (isInComment)
                    {
                        isInComment = (line.IndexOf("*/", StringComparison.Ordinal) == -1);
                    }
                } // End of while

                // Text after the last GO is never stored, so a script without any GO yields no
                // batches and throws here.
                if (scriptStore.Count == 0)
                {
                    throw new Exception("Empty script list.");
                }

                return scriptStore;
            }
            catch (Exception exception)
            {
                logger.Error("Could not read scripts", exception);
                throw;
            }
        }
    }
}
