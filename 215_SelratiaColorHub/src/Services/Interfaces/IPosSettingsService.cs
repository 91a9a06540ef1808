/*
 * Contract for reading and updating settings. These cover dispatch URLs and API keys for recipes,
 * assignments and shades, push options, delta limits, colorimetric defaults, measurement geometry
 * and illuminant-observer choices, plus raw Setting access.
 */
namespace Selratia.ColorHub.Services.Interfaces;

using System.Collections.Generic;
using System.Threading.Tasks;
using Domain.ColorAggregate;
using Domain.Settings;

public interface IPosSettingsService
{
  /// <summary>
  /// A bool check paired with the Guid getter below for the closed assignment collection.
  /// </summary>
  Task<bool> ClosedAssignmentCollectionDefined();
  Task<Guid> ClosedAssignmentCollectionGuid();

  // Recipes
  Task<string> GetRecipeDispatchUrl();
  Task<string> GetRecipeDispatchApiKey();
  // Assignments
  Task<string> GetAssignmentDispatchUrl();
  Task<string> GetAssignmentDispatchApiKey();
  // Shades
  Task<string> GetShadeDispatchUrl();
  Task<string> GetShadeDispatchApiKey();

  Task<string> GetFastTrackRecipePushOption();
  Task<string> GetRecipeMaterialNumberKey();

  Task<string> GetShadeSkuPushOption();
  Task<string> GetShadeMaterialNumberKey();

  /// <summary>
  /// Three separate delta limits, each returned as a double: one for names, one for the target
  /// shade and one general.
  /// </summary>
  Task<double> GetMaximumDeltaForNames();

  Task<double> GetMaximumDeltaTargetShade();
  Task<double> GetMaximumDelta();

  Task<DeltaE2000Default> GetColorimetricDefaultDeltaE2000();
  Task<DeltaECmcDefault> GetColorimetricDefaultDeltaECmc();
  Task<MeasurementGeometryEnum> GetSpectrumConditionEnumSetting();

  Task<IlluminantObserverEnum> GetRgbIlluminantObserver();

  /// <summary>
  /// These three values match the three arguments of
  /// IColorAssignmentService.RecalculateAssignmentsForIlluminantObserver.
  /// </summary>
  Task<IlluminantObserverEnum> GetDefaultIlluminantObserver();
  Task<IlluminantObserverEnum> GetIndex1IlluminantObserver();
  Task<IlluminantObserverEnum> GetIndex2IlluminantObserver();
  Task<IList<Setting>> GetAllSettings();
  Task<IList<Setting>> GetAllOrCreateSettings();
  Task<Setting> GetSetting(string name);

  /// <summary>
  /// Updates a setting by its Guid with a string value, while GetSetting looks one up by name.
  /// </summary>
  Task<Setting> UpdateSetting(Guid id, string value);
}
