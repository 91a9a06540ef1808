/*
 * Lists the selectable subfolder templates in display order, built from SchemaKeywords
 * placeholders; date placeholders carry a date pattern after the comma, and several templates join
 * placeholders with a slash.
 */
using Selratia.Framework.Collections;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    public class SubfolderTemplate
    {
        /// <summary>
        /// StandardFolder appears here but not among the job name templates, matching its keyword's
        /// allowForJobName of false.
        /// </summary>
        public static readonly ReadOnlyCollection<string> SubFolderTemplates =
            new ReadOnlyCollection<string>(new List<string>{
                subFolderSchemaDateYyyyMmDd,
                subFolderSchemaDateSeparated,
                subFolderSchemaDateYyyyColorantSet,
                subFolderSchemaHValue,
                subFolderSchemaTemplate,
                subFolderSchemaStandard,
                subFolderSchemaStandardFolder
            });

        private const string subFolderSchemaDateYyyyMmDd = "<Date,yyyy-MM-dd>";
        private const string subFolderSchemaDateSeparated = "<Date,yyyy>/<Date,MM>/<Date,dd>";
        private const string subFolderSchemaDateYyyyColorantSet = "<Date,yyyy>/<ColorantSet>";
        private const string subFolderSchemaHValue = "<H-Value,00#,10>";
        private const string subFolderSchemaTemplate = "<Template>";
        private const string subFolderSchemaStandard = "<Standard>";
        private const string subFolderSchemaStandardFolder = "<StandardFolder>";
    }
}
