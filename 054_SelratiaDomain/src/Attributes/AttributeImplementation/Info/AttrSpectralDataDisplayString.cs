/*
 * Builds a display string of spectral values at user-chosen wavelengths for the current job
 * measurement. CalculateValue combines three inputs. The measurement data comes from the watched
 * job-measurement attribute, the decimal count from the context (which must implement
 * IHasDecimals), and the semicolon-separated wavelength list from the attribute parameters.
 * GetSpectrumData turns that list into integers and delegates the formatting to the injected
 * spectrum helper. When measurement data or parameters are missing, a warning is logged and an
 * empty string is returned.
 */
using System;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info
{
  public class AttrSpectralDataDisplayString : AttrWithParameters<string, ParametersDesiredUserWavelengths>
    , IJobMeasEvalAttr
  {
    private readonly IColibriLogger logger;
    private readonly ISpectrumHelper spectrumHelper;
    private AttrJobMeas attrJobMeas;


    public AttrSpectralDataDisplayString(IColibriLogger logger, ISpectrumHelper spectrumHelper)
    {
      this.logger = logger;
      this.spectrumHelper = spectrumHelper;
    }

    protected override void InitDependencies()
    {
      attrJobMeas = Context.GetOrCreateAttribute<AttrJobMeas>();
      WatchDependencyChanges(attrJobMeas);
    }

    protected override string CalculateValue()
    {
      var jobMeasurement = attrJobMeas.Value;
      // GetTypedContextWithCheck is called before the null checks, so the context type is checked
      // even when no measurement exists.
      int decimals = GetTypedContextWithCheck<IHasDecimals>().Decimals;
      var parameter = GetParameter();
      // The measurement must expose AbstractJobMeasurementData. Any other data type falls through
      // to the warning.
      if (jobMeasurement?.GetDataAs<AbstractJobMeasurementData>() != null && parameter != null)
      {
        return GetSpectrumData(jobMeasurement.GetDataAs<AbstractJobMeasurementData>(), decimals, parameter.DesiredWavelengthsForSpectralData);
      }

      logger.Warn("Could not find measurement or parameters.");
      return "";
    }
    protected string GetSpectrumData(AbstractJobMeasurementData jobMeasurementData, int decimals, string desiredWavelengths)
    {
      // Splits on ';' and keeps only entries that parse as integers. For example, "400;
      // 500;x;;700" becomes [400, 500, 700], because int.TryParse accepts surrounding whitespace
      // and silently drops "x" and empty entries.
      string[] wavelengthArray = desiredWavelengths.Split(';');
      var wavelengthList = new System.Collections.Generic.List<int>(wavelengthArray.Length);
      foreach (string s in wavelengthArray)
      {
        int parsed;
        if (int.TryParse(s, out parsed)) wavelengthList.Add(parsed);
      }
      return spectrumHelper.GetDisplayString(jobMeasurementData.GetSpectra(), decimals, wavelengthList);
    }
  }
}
