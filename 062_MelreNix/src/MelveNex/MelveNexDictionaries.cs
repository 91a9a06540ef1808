/*
 * Builds in-memory tables of device parameters when the object is constructed, and answers
 * case-insensitive lookups by display name against them. The constructor runs LoadAll, which first
 * fills the value lists (sample curvatures, illuminant/observer pairs, tolerance methods,
 * statistic displays, temperatures, measure modes). It then builds the setting, calculation,
 * scale, angle, field and combined value lists. Several setting entries keep a reference to one of
 * the earlier value lists in ValueList, and the combined value list copies entries out of them, so
 * that order of calls matters. The four public lookups all go through SearchList, which returns
 * the first entry with a matching Name, or null when none matches.
 */
using MelreNix.MelveNex.MeasureModes;
using System.Collections.Generic;
using System.Linq;

namespace MelreNix.MelveNex
{
public partial class MelveNexDictionaries
  {
    /// <summary>
    /// Set to true as the last step of LoadAll, so it only becomes true once every Create step has
    /// run without throwing.
    /// </summary>
    private bool IsLoaded { get; set; }
    /// <summary>
    /// General settings built by CreateSettingList; some entries point through ValueList at one of
    /// the value lists below, which holds the choices for that setting.
    /// </summary>
    private List<DeviceParameter> settings;
    private List<DeviceParameter> calcParameter;
    private List<DeviceParameter> parameterAngles;
    private List<DeviceParameter> parameterFields;
    /// <summary>
    /// Holds DeviceScaleParameter rather than DeviceParameter, so SearchList cannot search it; it
    /// is filled by CreateScaleList during LoadAll.
    /// </summary>
    private List<DeviceScaleParameter> scales;
    private List<DeviceParameter> toleranceMethodes;
    private List<DeviceParameter> statisticDisplays;
    private List<DeviceParameter> illuminantObservers;
    /// <summary>
    /// Combined list of value entries from five of the value lists, built last by CreateValueList.
    /// </summary>
    private List<DeviceParameter> values;
    /// <summary>
    /// These three are declared nullable, but LoadAll assigns all of them before CreateValueList
    /// passes them to AddRange.
    /// </summary>
    private List<DeviceParameter>? sampleCurvatures;
    private List<DeviceParameter>? temperatures;
    private List<DeviceParameter>? measureModes;

    /// <summary>
    /// Looks up a general setting by its Name, for example "SMC" or "smc", and returns null when
    /// nothing matches despite the non-nullable return type.
    /// </summary>
    public DeviceParameter Setting(string name)
    {
      return SearchList(settings, name);
    }

    /// <summary>
    /// Looks up a calculation parameter by Name; the match must use the spelling stored in the
    /// list, so "Symmetrisch" is found but an English spelling is not.
    /// </summary>
    public DeviceParameter CalcParameter(string name)
    {
      return SearchList(calcParameter, name);
    }

    /// <summary>
    /// Looks up an angle parameter by Name, such as "45as-15" or "E45", and returns null for an
    /// unknown name.
    /// </summary>
    public DeviceParameter ParameterAngles(string name)
    {
      return SearchList(parameterAngles, name);
    }

    /// <summary>
    /// Looks up a measurement field by Name, such as "pL" or "stdErr_dE"; because the comparison
    /// ignores case, "PL" also finds the "pL" entry.
    /// </summary>
    public DeviceParameter ParameterFields(string name)
    {
      return SearchList(parameterFields, name);
    }

    /// <summary>
    /// Each instance builds its own full set of lists at construction, so the lookups can be called
    /// straight away without a separate load step.
    /// </summary>
    public MelveNexDictionaries()
    {
      LoadAll();
    }

    /// <summary>
    /// Returns the first entry whose Name equals name, ignoring case under the current culture. If
    /// several entries share a Name, the one added first wins. A null name matches nothing, so the
    /// result is null. An entry whose Name is null would throw when it is compared, and a null list
    /// makes Where throw ArgumentNullException.
    /// </summary>
    private DeviceParameter? SearchList(IEnumerable<DeviceParameter> list, string name)
    {
      // ToList runs the whole filter, so every match is collected before the first one is taken;
      // for example "display lab" collects the single "Display Lab" setting.
      var res = list.Where(a => a.Name.Equals(name, System.StringComparison.CurrentCultureIgnoreCase)).ToList();
      // No match gives null rather than an exception, so callers have to check the result.
      if (res.Count == 0)
        return null;
      return res.First();
    }

    /// <summary>
    /// The value lists are created before the lists that refer to them. CreateSettingList reads
    /// statisticDisplays, toleranceMethodes, illuminantObservers and temperatures while it builds
    /// its entries, and CreateValueList reads five of these lists.
    /// </summary>
    private void LoadAll()
    {
      // This first group fills the lists of selectable values; if any of them ran after
      // CreateSettingList, the matching ValueList properties would hold null.
      CreateSampleCurvature();
      CreatelluminantObserver();
      CreateToleranceMethode();
      CreateStatisticDisplay();
      CreateTemperatures();
      CreateMeasureMode();

      // This second group depends on the first; CreateValueList has to run last, because AddRange
      // throws on a null list.
      CreateSettingList();
      CreateCalcParameterList();
      CreateScaleList();
      CreateParameterAngles();
      CreateParameterFields();
      CreateValueList();

      // Reached only if no Create step threw.
      this.IsLoaded = true;
    }

    /// <summary>
    /// Concatenates five value lists in a fixed order: temperatures (5), statistic displays (5),
    /// illuminant/observer pairs (16), sample curvatures (5) and measure modes (3), giving 34
    /// entries. AddRange copies the references, so the entries are the same objects that the
    /// setting ValueLists point at.
    /// </summary>
    private void CreateValueList()
    {
      this.values = new List<DeviceParameter>();
      this.values.AddRange(this.temperatures);
      this.values.AddRange(this.statisticDisplays);
      this.values.AddRange(this.illuminantObservers);
      this.values.AddRange(this.sampleCurvatures);
      this.values.AddRange(this.measureModes);
    }

    /// <summary>
    /// Three modes, each with Id taken from the MeasureMode enum and TypName string; only the
    /// PropName values differ from the display names.
    /// </summary>
    private void CreateMeasureMode()
    {
      this.measureModes = new List<DeviceParameter>();
      // Id is the enum member cast to int, so a stored Id can be cast back to MeasureMode.
      this.measureModes.Add(new DeviceParameter() { Id = (int)MeasureMode.Absolut, Name = "Absolute", TypName = typeof(string), PropName = "SampleMode", });
      this.measureModes.Add(new DeviceParameter() { Id = (int)MeasureMode.Difference, Name = "Difference", TypName = typeof(string), PropName = "DifferenceMode" });
      this.measureModes.Add(new DeviceParameter() { Id = (int)MeasureMode.PassFail, Name = "PassFail", TypName = typeof(string), PropName = "PassFailMode" });
    }

    /// <summary>
    /// Five statistic display choices, used as the ValueList of the "Statistic Display" setting.
    /// </summary>
    private void CreateStatisticDisplay()
    {
      this.statisticDisplays = new List<DeviceParameter>();
      // The display name includes the asterisk, and SearchList only relaxes case, so a lookup for
      // "off" would not find this entry; the sample curvature list has its own separate "off"
      // entry.
      this.statisticDisplays.Add(new DeviceParameter() { Id = (int)StatisticType.off, Name = "off*", TypName = typeof(string), PropName = "off", });
      this.statisticDisplays.Add(new DeviceParameter() { Id = (int)StatisticType.average, Name = "average", TypName = typeof(string), PropName = "average" });
      this.statisticDisplays.Add(new DeviceParameter() { Id = (int)StatisticType.average_range, Name = "average/range", TypName = typeof(string), PropName = "average_range" });
      this.statisticDisplays.Add(new DeviceParameter() { Id = (int)StatisticType.average_std_dev, Name = "average/std.dev.", TypName = typeof(string), PropName = "average_std_dev" });
      this.statisticDisplays.Add(new DeviceParameter() { Id = (int)StatisticType.average_std_error, Name = "average/std.error", TypName = typeof(string), PropName = "average_std_error" });
    }

    /// <summary>
    /// Temperature choices typed as float, used as the ValueList for both temperature alarm
    /// settings.
    /// </summary>
    private void CreateTemperatures()
    {
      this.temperatures = new List<DeviceParameter>();

      // The list keeps insertion order, so anything that iterates it sees 35, 45 and 55 first,
      // then 10 and 20, not an ascending order.
      this.temperatures.Add(new DeviceParameter() { Id = (int)Device.TemperatureDisplay._35C_93F, Name = "35C/93F", TypName = typeof(float), PropName = "Temp35C93F", });
      this.temperatures.Add(new DeviceParameter() { Id = (int)Device.TemperatureDisplay._45C_113F, Name = "45C/113F", TypName = typeof(float), PropName = "Temp45C113F" });
      this.temperatures.Add(new DeviceParameter() { Id = (int)Device.TemperatureDisplay._55C_132F, Name = "55C/132F", TypName = typeof(float), PropName = "Temp55C132F" });

      this.temperatures.Add(new DeviceParameter() { Id = (int)Device.TemperatureDisplay._10C_42F, Name = "10C/42F", TypName = typeof(float), PropName = "Temp10C42F" });
      this.temperatures.Add(new DeviceParameter() { Id = (int)Device.TemperatureDisplay._20C_64F, Name = "20C/64F", TypName = typeof(float), PropName = "Temp20C64F" });
    }

    /// <summary>
    /// Five curvature levels typed as byte, each with ValueList set to null explicitly.
    /// </summary>
    private void CreateSampleCurvature()
    {
      this.sampleCurvatures = new List<DeviceParameter>();
      this.sampleCurvatures.Add(new DeviceParameter() { Id = (int)Device.SampleCurvature.Off, Name = "off", TypName = typeof(byte), PropName = "curvature_off", ValueList = null });
      this.sampleCurvatures.Add(new DeviceParameter() { Id = (int)Device.SampleCurvature.Flat, Name = "flat", TypName = typeof(byte), PropName = "curvature_flat", ValueList = null });
      this.sampleCurvatures.Add(new DeviceParameter() { Id = (int)Device.SampleCurvature.Low, Name = "low", TypName = typeof(byte), PropName = "curvature_low", ValueList = null });
      this.sampleCurvatures.Add(new DeviceParameter() { Id = (int)Device.SampleCurvature.Medium, Name = "medium", TypName = typeof(byte), PropName = "curvature_medium", ValueList = null });
      this.sampleCurvatures.Add(new DeviceParameter() { Id = (int)Device.SampleCurvature.High, Name = "high", TypName = typeof(byte), PropName = "curvature_high", ValueList = null });
    }

    /// <summary>
    /// Sixteen illuminant/observer pairs: eight illuminants (A, C, D50, D65, F2, F7, F11, F12),
    /// each with observer 2 and observer 10. Names are written as "illuminant/observer", for
    /// example "D65/10".
    /// </summary>
    private void CreatelluminantObserver()
    {
      this.illuminantObservers = new List<DeviceParameter>();
      // Each entry's PropName repeats the enum member's name, and its Id is that member cast to
      // int.
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_A_2, Name = "A/2", TypName = typeof(ushort), PropName = "IllObs_A_2" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_A_10, Name = "A/10", TypName = typeof(ushort), PropName = "IllObs_A_10" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_C_2, Name = "C/2", TypName = typeof(ushort), PropName = "IllObs_C_2" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_C_10, Name = "C/10", TypName = typeof(ushort), PropName = "IllObs_C_10" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_D50_2, Name = "D50/2", TypName = typeof(ushort), PropName = "IllObs_D50_2" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_D50_10, Name = "D50/10", TypName = typeof(ushort), PropName = "IllObs_D50_10" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_D65_2, Name = "D65/2", TypName = typeof(ushort), PropName = "IllObs_D65_2" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_D65_10, Name = "D65/10", TypName = typeof(ushort), PropName = "IllObs_D65_10" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_F2_2, Name = "F2/2", TypName = typeof(ushort), PropName = "IllObs_F2_2" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_F2_10, Name = "F2/10", TypName = typeof(ushort), PropName = "IllObs_F2_10" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_F7_2, Name = "F7/2", TypName = typeof(ushort), PropName = "IllObs_F7_2" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_F7_10, Name = "F7/10", TypName = typeof(ushort), PropName = "IllObs_F7_10" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_F11_2, Name = "F11/2", TypName = typeof(ushort), PropName = "IllObs_F11_2" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_F11_10, Name = "F11/10", TypName = typeof(ushort), PropName = "IllObs_F11_10" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_F12_2, Name = "F12/2", TypName = typeof(ushort), PropName = "IllObs_F12_2" });
      this.illuminantObservers.Add(new DeviceParameter() { Id = (int)IlluminantObserver.IllObs_F12_10, Name = "F12/10", TypName = typeof(ushort), PropName = "IllObs_F12_10" });
    }

    /// <summary>
    /// Builds the 40 general settings, with Ids taken from Device.GSettings. Entries with a
    /// ValueList share the list instance itself, not a copy, so a change to that value list would
    /// show up through every setting that points at it.
    /// </summary>
    private void CreateSettingList()
    {
      settings = new List<DeviceParameter>();
      // Its choices come from statisticDisplays, which LoadAll has already filled.
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpStatisticalDisplay, Name = "Statistic Display", TypName = typeof(string), PropName = "statisticdisplay", ValueList = this.statisticDisplays });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpCountMeasuresStdDev, Name = "Count measure std", TypName = typeof(ushort), PropName = "StatisticCountMeasureStd" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpCountMeasures, Name = "Count measure", TypName = typeof(ushort), PropName = "StatisticCountMeasureSample" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpSMC, Name = "SMC", TypName = typeof(bool), PropName = "StatisticSMC" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpTempControl, Name = "Temp Control", TypName = typeof(bool), PropName = "01" });

      // Points at toleranceMethodes, which is filled by CreateToleranceMethode earlier in LoadAll;
      // this entry captures whatever list the field holds at this moment.
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpToleranceMode, Name = "Tolerance Methode", TypName = typeof(short), PropName = "02", ValueList = this.toleranceMethodes });
      // Selecting illuminant/observer uses the sixteen pairs from CreatelluminantObserver.
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpIllObs, Name = "Ill / Obs", TypName = typeof(short), PropName = "IllObs", ValueList = this.illuminantObservers });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpDisplayAngleMin15, Name = "Display Angle -15", TypName = typeof(bool), PropName = "Angle_Min15" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpDisplayAngle15, Name = "Display Angle 15", TypName = typeof(bool), PropName = "Angle_15" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpDisplayAngle25, Name = "Display Angle 25", TypName = typeof(bool), PropName = "Angle_25" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpDisplayAngle45, Name = "Display Angle 45", TypName = typeof(bool), PropName = "Angle_45" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpDisplayAngle75, Name = "Display Angle 75", TypName = typeof(bool), PropName = "Angle_75" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpDisplayAngle110, Name = "Display Angle 110", TypName = typeof(bool), PropName = "Angle_110" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpDisplayLab, Name = "Display Lab", TypName = typeof(bool), PropName = "Display Lab" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpDisplayLCh, Name = "Display LCh", TypName = typeof(bool), PropName = "Display LCh" });
      // Both alarm limits (min here, max on the next line) share the same temperatures list, so
      // they offer identical choices.
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpTempAlarmMin, Name = "Temp Alarm min", TypName = typeof(short), PropName = "TempAlarmMin", ValueList = this.temperatures });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpTempAlarmMax, Name = "Temp Alarm max", TypName = typeof(short), PropName = "TempAlarmMax", ValueList = this.temperatures });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpStdErr, Name = "Std Err", TypName = typeof(short), PropName = "StatisticStdErrDE" });

      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFlop, Name = "Flop", TypName = typeof(bool), PropName = "DisplayDFlop" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpDMax, Name = "dmax", TypName = typeof(bool), PropName = "DisplayDMAX" });

      // In this list, only these four entries set TagDev: E15, E45 and E75 carry one each, and
      // Graininess uses "all".
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpAngleE15, Name = "LORVENEX 15", TypName = typeof(bool), PropName = "SparkleEffectScale_15", TagDev = "E15" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpAngleE45, Name = "LORVENEX 45", TypName = typeof(bool), PropName = "SparkleEffectScale_45", TagDev = "E45" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpAngleE75, Name = "LORVENEX 75", TypName = typeof(bool), PropName = "SparkleEffectScale_75", TagDev = "E75" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpGraininess, Name = "Graininess", TypName = typeof(bool), PropName = "Graininess", TagDev = "all" });


      // Calculation and pass/fail flags, all typed bool, where each Name closely follows its
      // PropName.
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpCalc_AverageDE, Name = "dEAvg", TypName = typeof(bool), PropName = "dEAvg" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpCalc_SumDE, Name = "dEtotal", TypName = typeof(bool), PropName = "dEtotal" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpCalc_SumSDE, Name = "dSEtotal", TypName = typeof(bool), PropName = "dSEtotal" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpCalc_SumDS, Name = "dStotal", TypName = typeof(bool), PropName = "dStotal" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFailDE, Name = "passFail_dE", TypName = typeof(bool), PropName = "passfail_dE" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFailDLCh, Name = "passFail_LabCh", TypName = typeof(bool), PropName = "passfail_LabCh" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFailDS, Name = "passFail_dS", TypName = typeof(bool), PropName = "passfail_dS" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFailDEAvg, Name = "passFail_dEAvg", TypName = typeof(bool), PropName = "passfail_dEAvg" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFailDEtotal, Name = "passFail_dEtotal", TypName = typeof(bool), PropName = "passfail_dEtotal" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFailDStotal, Name = "passFail_dStotal", TypName = typeof(bool), PropName = "passfail_dStotal" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFailDSEtotal, Name = "passFail_dSEtotal", TypName = typeof(bool), PropName = "passfail_dSEtotal" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFailDG, Name = "passFail_dG", TypName = typeof(bool), PropName = "passfail_dG" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFailDEMax, Name = "passFail_dEMax", TypName = typeof(bool), PropName = "passfail_dEMax" });

      // The fluoro limit pair: a bool switch and a float limit value, followed by a ushort
      // catalogue number.
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFlouroLimitControl, Name = "Fluoro Limit Control", TypName = typeof(bool), PropName = "fluoro_Limit_Control" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpFlouroLimit, Name = "Fluoro Limit", TypName = typeof(float), PropName = "fluoro_Limit" });
      this.settings.Add(new DeviceParameter() { Id = (int)Device.GSettings.GpTrafoCatNo, Name = "Trafo CatNo", TypName = typeof(ushort), PropName = "trafo_CatNo" });
    }

    /// <summary>
    /// Four calculation parameters typed as byte, with Ids from the nested
    /// DeviceParameter.Device100Parameter enum; none of them sets PropName.
    /// </summary>
    private void CreateCalcParameterList()
    {
      calcParameter = new List<DeviceParameter>();
      this.calcParameter.Add(new DeviceParameter() { Id = (int)DeviceParameter.Device100Parameter.CalcParameter_Weighted, Name = "Weighted", TypName = typeof(byte) });
      this.calcParameter.Add(new DeviceParameter() { Id = (int)DeviceParameter.Device100Parameter.CalcParameter_ColorCode, Name = "ColorCode", TypName = typeof(byte) });
      this.calcParameter.Add(new DeviceParameter() { Id = (int)DeviceParameter.Device100Parameter.CalcParameter_Symmetric, Name = "Symmetrisch", TypName = typeof(byte) });
      this.calcParameter.Add(new DeviceParameter() { Id = (int)DeviceParameter.Device100Parameter.CalcParameter_SFactorOnDevice, Name = "CalcSFactorsOnDevice", TypName = typeof(byte) });
    }

    /// <summary>
    /// Ten angle parameters typed as short, where Name and PropName are identical for every entry,
    /// so either one identifies the angle.
    /// </summary>
    private void CreateParameterAngles()
    {
      this.parameterAngles = new List<DeviceParameter>();
      // Ids come from the AngleParameter enum; the "all" entry and the three E angles follow the
      // six 45as angles.
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameter45_Min15, Name = "45as-15", TypName = typeof(short), PropName = "45as-15" });
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameter45_15, Name = "45as15", TypName = typeof(short), PropName = "45as15" });
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameter45_25, Name = "45as25", TypName = typeof(short), PropName = "45as25" });
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameter45_45, Name = "45as45", TypName = typeof(short), PropName = "45as45" });
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameter45_75, Name = "45as75", TypName = typeof(short), PropName = "45as75" });
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameter45_110, Name = "45as110", TypName = typeof(short), PropName = "45as110" });
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameterAll, Name = "all", TypName = typeof(short), PropName = "all" });
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameterE15, Name = "E15", TypName = typeof(short), PropName = "E15" });
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameterE45, Name = "E45", TypName = typeof(short), PropName = "E45" });
      this.parameterAngles.Add(new DeviceParameter() { Id = (int)AngleParameter.angleParameterE75, Name = "E75", TypName = typeof(short), PropName = "E75" });
    }

    /// <summary>
    /// Twenty single-measurement fields typed as float, with Ids from
    /// Device.GSingleMeasurementValues; Name and PropName are identical in every entry.
    /// </summary>
    private void CreateParameterFields()
    {
      this.parameterFields = new List<DeviceParameter>();
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_pL, Name = "pL", TypName = typeof(float), PropName = "pL" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_mL, Name = "mL", TypName = typeof(float), PropName = "mL" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_pa, Name = "pa", TypName = typeof(float), PropName = "pa" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_ma, Name = "ma", TypName = typeof(float), PropName = "ma" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_pb, Name = "pb", TypName = typeof(float), PropName = "pb" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_mb, Name = "mb", TypName = typeof(float), PropName = "mb" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_pC, Name = "pC", TypName = typeof(float), PropName = "pC" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_mC, Name = "mC", TypName = typeof(float), PropName = "mC" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_pH, Name = "pH", TypName = typeof(float), PropName = "pH" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_mH, Name = "mH", TypName = typeof(float), PropName = "mH" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_War, Name = "War", TypName = typeof(float), PropName = "War" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_Failed, Name = "Failed", TypName = typeof(float), PropName = "Failed" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtColor_s, Name = "s", TypName = typeof(float), PropName = "s" });
      // The entries from here to gE use Ids from the GtG_ members, while their Names begin with a
      // lowercase g.
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtG_L, Name = "gL", TypName = typeof(float), PropName = "gL" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtG_a, Name = "ga", TypName = typeof(float), PropName = "ga" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtG_b, Name = "gb", TypName = typeof(float), PropName = "gb" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtG_C, Name = "gC", TypName = typeof(float), PropName = "gC" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtG_H, Name = "gH", TypName = typeof(float), PropName = "gH" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtG_E, Name = "gE", TypName = typeof(float), PropName = "gE" });
      this.parameterFields.Add(new DeviceParameter() { Id = (int)Device.GSingleMeasurementValues.GtStdErr_dE, Name = "stdErr_dE", TypName = typeof(float), PropName = "stdErr_dE" });
    }
  }
}
