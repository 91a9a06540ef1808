/*
 * Lists the selectable job name templates, whose angle-bracket placeholders use keywords defined
 * in SchemaKeywords.
 */
using Selratia.Framework.Collections;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    public class JobNameTemplate
    {
        /// <summary>
        /// Referencing the consts below works despite their later position, because consts are
        /// compile-time values.
        /// </summary>
        public static readonly ReadOnlyCollection<string> JobNameTemplates =
            new ReadOnlyCollection<string>(new List<string>{
                jobFolderSchemaStandard,
                jobFolderSchemaCValueLValue
            });

        private const string jobFolderSchemaStandard = "<Standard>";
        private const string jobFolderSchemaCValueLValue = "C=<C-Value,0#,5>L=<L-Value,0#,10>";
    }
}
