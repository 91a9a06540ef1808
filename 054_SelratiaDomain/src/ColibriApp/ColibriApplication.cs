namespace Selratia.Domain.ColibriApp;

/// <summary>
/// Inactive deployment facade: it always reports not deployed, with no URIs and no versions.
/// </summary>
public static class ColibriApplication
{
    public static bool IsNetworkDeployed => false;

    public static Uri DeploymentActivationUri => null;

    public static Uri DeploymentUpdateLocation => null;

    public static bool IsFileGroupDownloaded(string isoCode) => false;

    public delegate void UpdateCompletedDelegate(object? sender, ColibriAsyncCompletedEventArgs e);
    /// <summary>
    /// Public fields, never raised in this class.
    /// </summary>
    public static UpdateCompletedDelegate? UpdateCompleted;

    public delegate void UpdateProgressChangedDelegate(object? sender, ColibriDeploymentProgressChangedEventArgs eventArgs);
    public static UpdateProgressChangedDelegate? UpdateProgressChanged;

    public static Version? UpdatedVersion => null;

    public static Version? CurrentVersion => null;

    /// <summary>
    /// Not deployed, so there is no deployment to download a file group from.
    /// </summary>
    public static void DownloadFileGroup(string isoCode) => throw new InvalidOperationException("The application is not network deployed.");

    /// <summary>
    /// Not deployed, so no newer version is ever found: the answer reports no update.
    /// </summary>
    public static ColibriUpdateCheckInfo CheckForDetailedUpdate() => new ColibriUpdateCheckInfo();

    /// <summary>
    /// Not deployed, so there is no deployment to update from.
    /// </summary>
    public static void UpdateAsync() => throw new InvalidOperationException("The application is not network deployed.");
}
