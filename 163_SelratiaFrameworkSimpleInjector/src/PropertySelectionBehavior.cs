/*
 * Tells SimpleInjector to inject a property only when it carries TAttribute or an attribute
 * derived from it.
 */
#region

using System.Linq;
using System.Reflection;
using SimpleInjector.Advanced;

#endregion

namespace Selratia.Framework.SimpleInjector;

public class PropertySelectionBehavior<TAttribute> : IPropertySelectionBehavior where TAttribute : System.Attribute
{
  public bool SelectProperty(System.Type type, PropertyInfo prop)
  {
    return prop.GetCustomAttributes(typeof(TAttribute)).Any();
  }
}
