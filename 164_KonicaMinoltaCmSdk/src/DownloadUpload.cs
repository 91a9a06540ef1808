/*
 * Supplies fixed defaults for download limits, upload limits and showing inactive groups; each
 * method returns true.
 */
namespace KonicaMinoltaCmSdk;

public static class DownloadUpload
{
  public static bool DefaultDownloadLimitsEnabled()
  {
    return true;
  }

  public static bool DefaultUploadLimitsEnabled()
  {
    return true;
  }

  public static bool DefaultShowInactiveGroups()
  {
    return true;
  }
}
