namespace Selratia.Domain.Interfaces.Ui;

public interface ILiveEditService
{
  /// <summary>
  /// Tries to download the package from the Server and decompress it afterwards.
  /// </summary>
  /// <param name="workingDirectory">The working directory</param>
  /// <returns>True if succeeded. Otherwise false.</returns>
  bool TryStartLiveEditCustomBranding(string workingDirectory);
  /// <summary>
  /// Returns nothing, so stopping cannot report failure, whereas both Try methods return false.
  /// </summary>
  void StopLiveEdit();
  bool TryCreatePackageFileFromLiveEdit(string packageFilePath, string creator);
}
