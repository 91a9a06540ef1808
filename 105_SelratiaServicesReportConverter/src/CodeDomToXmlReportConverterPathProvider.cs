/*
 * Supplies the converter's two directories from the application path settings: the application
 * directory that holds the executable, and the user configuration directory used for temporary
 * files.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ReportConverter;

public class CodeDomToXmlReportConverterPathProvider : ICodeDomToXmlReportConverterPathProvider
{    
    private readonly IColibriPaths selratiaPaths;
    public CodeDomToXmlReportConverterPathProvider(IColibriPaths selratiaPaths)
    {
        this.selratiaPaths = selratiaPaths;
    }

    public string GetExecutableDirectory()
    {
        return this.selratiaPaths.ApplicationPath;
    }

    public string GetTempFileDirectory()
    {
        // The trailing Windows separator lets callers append a file name directly.
        return this.selratiaPaths.UserConfigurationPath + "\\";
    }
}
