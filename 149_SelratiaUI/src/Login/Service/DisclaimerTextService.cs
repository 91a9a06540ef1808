/*
 * Reads a UTF-8 text resource embedded in the assembly of the view type that the injected view
 * model supplies, and returns its lines joined into one string. The resource name is
 * "folder.file", built from the parts the helper derives from that type.
 */
using System.IO;
using System.Text;
using Selratia.Ui.Interfaces;
using ObriLin.Core;

namespace Selratia.Ui.Login.Service
{
    public class DisclaimerTextService
    {
        private readonly IDisclaimerTextViewModel disclaimerTextViewModel;

        public DisclaimerTextService(IDisclaimerTextViewModel disclaimerTextViewModel)
        {
            this.disclaimerTextViewModel = disclaimerTextViewModel;
        }

        public string GetDisclaimerText()
        {
            var retText = string.Empty;
            if (disclaimerTextViewModel.TypeofView != null)
            {
                RamphastosView.GetAssemblyFolderFileFromType(disclaimerTextViewModel.TypeofView, out _, out var folderName, out var fileName);

                using (var stream = disclaimerTextViewModel.TypeofView.Assembly.GetManifestResourceStream($"{folderName}.{fileName}"))
                {
                    // A missing resource returns an empty string, just as a null view type does.
                    if (stream == null) return string.Empty;

                    using (StreamReader sr = new StreamReader(stream, Encoding.UTF8, true, 128))
                    {
                        string st;
                        while ((st = sr.ReadLine()) != null)
                        {
                            // Each line is followed by one space, so the lines "a" and "b" become
                            // "a b " with a trailing space.
                            retText += st + " ";
                        }
                    }
                }
            }

            return retText;

        }
    }
}
