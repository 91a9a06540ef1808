/*
 * Supplies fixed application name strings: a full name, a short name and a measurement application
 * name, all virtual so they can be overridden.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ApplicationUtils
{
  public class ColibriApplicationHelper : IApplicationHelper
  {
    public virtual string ApplicationName
    {
      get
      {
        return $"Selvera Colibri";
      }
    }

    public virtual string SimpleApplicationName
    {
      get
      {
        return $"Colibri";
      }
    }

    public virtual string MeasurementApplicationName
    {
      get
      {
        return $"eMeas";
      }
    }
  }
}
