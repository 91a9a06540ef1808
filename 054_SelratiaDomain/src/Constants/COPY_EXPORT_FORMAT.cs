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
        CXF3=4
    }
}
