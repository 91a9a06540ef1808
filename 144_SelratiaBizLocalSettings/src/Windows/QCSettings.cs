/*
 * Wraps one QCSettingsRow. Every property reads and writes that row directly, so a change lands in
 * the user settings data at once and nothing is cached here.
 */
namespace Selratia.Biz.LocalSettings.Windows;

/// <summary>
///   The QC screens' result filter (last N samples, passed/borderline/failed) and result paging.
/// </summary>
public class QCSettings
{
  private readonly UserSettingsDS.QCSettingsRow row;

  /// <summary>
  /// Internal, so only code in this assembly can wrap a row.
  /// </summary>
  internal QCSettings(UserSettingsDS.QCSettingsRow row)
  {
    this.row = row;
  }

  public int NumLastSamplesToShow { get => row.NumLastSamplesToShow; set => row.NumLastSamplesToShow = value; }
  public bool ShowLastFilterActive { get => row.ShowLastFilterActive; set => row.ShowLastFilterActive = value; }
  public bool ShowOkSamples { get => row.ShowOkSamples; set => row.ShowOkSamples = value; }
  public bool ShowBorderSamples { get => row.ShowBorderSamples; set => row.ShowBorderSamples = value; }
  public bool ShowFailedSamples { get => row.ShowFailedSamples; set => row.ShowFailedSamples = value; }
  public bool EnablePaging { get => row.EnablePaging; set => row.EnablePaging = value; }
  public int ItemsPerPage { get => row.ItemsPerPage; set => row.ItemsPerPage = value; }
  public bool ShowOnlyTopStandard { get => row.ShowOnlyTopStandard; set => row.ShowOnlyTopStandard = value; }
  public bool ShowOnlyLastSample { get => row.ShowOnlyLastSample; set => row.ShowOnlyLastSample = value; }
  public bool ShowInactiveSamples { get => row.ShowInactiveSamples; set => row.ShowInactiveSamples = value; }
  public int LowerTabIndex { get => row.LowerTabIndex; set => row.LowerTabIndex = value; }
  /// <summary>
  /// ExportButton is the only column checked for null: a null value reads as Guid.Empty. Setting
  /// Guid.Empty stores that value rather than null, so this property cannot bring back the null
  /// state.
  /// </summary>
  public System.Guid ExportButton { get => row.IsExportButtonNull() ? System.Guid.Empty : row.ExportButton; set => row.ExportButton = value; }
}
