/*
 * Rewrites root-relative CSS urls written exactly as : url("/ by inserting the base, which the
 * constructor makes end in a slash; base "app" turns url("/img/a.png") into url("/app/img/a.png").
 * Single-quoted, unquoted or unspaced urls stay unchanged.
 */
using System;
using System.IO;

namespace ObriLin.Core.Files.Processing
{
    public class ManipulateCssBaseProcessingUnit : FileProcessingUnit
    {
        private readonly string newBase;

        public ManipulateCssBaseProcessingUnit(string newBase)
        {
            if (!newBase.EndsWith("/"))
            {
                newBase += "/";
            }

            this.newBase = newBase;
        }

        public override Stream ProcessFile(Stream fileStream)
        {
            var fileContent = StringFromStream(fileStream);
            fileContent = fileContent.Replace(": url(\"/", ": url(\"/" + newBase);
            return StreamFromString(fileContent);
        }
    }
}
