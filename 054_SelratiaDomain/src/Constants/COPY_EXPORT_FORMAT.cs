namespace Selratia.Domain.Constants
{
    /// <summary>
    /// CXF and CXF3 are separate formats with values 3 and 4.
    /// </summary>
    public enum COPY_EXPORT_FORMAT
    {
        Colibri2=0,
        ColorViz=1,
        QC1=2,
        CXF=3,
        CXF3=4,
        // The program's own clipboard text (key|compressed data sets|database info)
        Default=Colibri2,
        // A folder copied to the clipboard, written in the default format
        Copy=Default,
        Cviz=ColorViz,
        // Template identifier, '|', sample XML
        Template=5
    }
}
