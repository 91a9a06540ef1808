/*
 * Default download file names: three with a .rez extension and one, InkMaker, with .dat.
 */
namespace Selratia.Domain.Constants;

public static class DefaultDownloadFileNames
{
    public static readonly string GseFilename = "GSE.rez";
    public static readonly string InkMakerFileName = "InkMaker.dat";
    public static readonly string ValeTechFileName = "ValeTech.rez";
    public static readonly string InovexFileName = "Inovex.rez";
}
