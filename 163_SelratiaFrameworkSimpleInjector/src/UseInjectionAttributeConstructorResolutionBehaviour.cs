/*
 * Chooses the constructor SimpleInjector uses. A type with exactly one public constructor, or with
 * none marked by TAttribute, goes to the default behavior; otherwise the first public constructor
 * carrying TAttribute itself wins.
 */
#region

using System.Reflection;
using SimpleInjector;
using SimpleInjector.Advanced;

#endregion

namespace Selratia.Framework.SimpleInjector;

/*
 * see https://simpleinjector.readthedocs.io/en/latest/advanced.html#implementing-the-iconstructorresolutionbehavior-extension
 */

public class UseInjectionAttributeConstructorResolutionBehaviour<TAttribute> : IConstructorResolutionBehavior
  where TAttribute : Attribute
{
  private readonly IConstructorResolutionBehavior defaultBehavior;

  public UseInjectionAttributeConstructorResolutionBehaviour(IConstructorResolutionBehavior defaultBehavior)
  {
    this.defaultBehavior = defaultBehavior;
  }

  public ConstructorInfo TryGetConstructor(Type implementationType, out string errorMessage)
  {
    var cTors = implementationType.GetConstructors();


    if (cTors.Length == 1)
    {
      errorMessage = "";
      return defaultBehavior.GetConstructor(implementationType);
    }

    foreach (var cTor in cTors)
    {
      foreach (var customAttribute in cTor.CustomAttributes)
      {
        // The comparison is by exact type, so an attribute derived from TAttribute does not mark a
        // constructor; if several are marked, the first returned by GetConstructors is taken.
        if (customAttribute.AttributeType == typeof(TAttribute))
        {
          errorMessage = "";
          return cTor;
        }
      }
    }

    errorMessage = "";
    return defaultBehavior.GetConstructor(implementationType);
  }
}
