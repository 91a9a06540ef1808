/*
 * Passes an index page through IndexFileManipulator.ManipulateIndexBase after making the base end
 * in a slash; "app" yields <base href="/app/">, and pages lacking the exact <base href="/"> tag
 * pass through unchanged.
 */
using System.IO;

namespace ObriLin.Core.Files.Processing
{
    public class ManipulateIndexHtmlBaseProcessingUnit : FileProcessingUnit
    {
        private readonly string newBase;

        public ManipulateIndexHtmlBaseProcessingUnit(string newBase)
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
            fileContent = IndexFileManipulator.ManipulateIndexBase(fileContent, newBase);
            return StreamFromString(fileContent);
        }
    }
}
