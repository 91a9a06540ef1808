/*
 * Closes the generic container over SimpleInjectorObjectFactory; it is the builder's default when
 * none is assigned.
 */
#region

using Selratia.Framework.Interfaces;
using SimpleInjector;

#endregion

namespace Selratia.Framework.SimpleInjector;

public sealed class SimpleInjectorContainer : SimpleInjectorContainer<SimpleInjectorObjectFactory>
{
  internal SimpleInjectorContainer(IColibriLogger diBootstrapLogger)
    : base(diBootstrapLogger)
  {
  }
}
