namespace Selratia.Startup.Common.Abstractions
{
    /// <summary>
    /// The kind of program that is running; AppType holds the instances.
    /// </summary>
    public interface IAppType
    {
        bool IsWebCase { get; }
        bool UseEmeasLicenseType { get; }
        bool IsColibri { get; }
        bool IsSpectroServer { get; }
        bool IsWebApiServer { get; }
        bool IsPlatformService { get; }
    }
}
