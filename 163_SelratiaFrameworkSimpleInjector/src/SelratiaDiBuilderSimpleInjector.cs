/*
 * Holds the ColibriDiBuilder and lazily creates a container, using the builder's bootstrap logger,
 * on the first read of InternalSimpleInjectorContainer. The setter lets a caller supply another
 * container; setting it before the first read means the default container is never created.
 */
#region

using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;

#endregion

namespace Selratia.Framework.SimpleInjector;

public class SelratiaDiBuilderSimpleInjector
{
  private readonly ColibriDiBuilder selratiaDiBuilder;
  private          ISimpleInjectorContainerInternal? container;

  internal SelratiaDiBuilderSimpleInjector(ColibriDiBuilder selratiaDiBuilder)
  {
    this.selratiaDiBuilder = selratiaDiBuilder;
  }

  public ISimpleInjectorContainer SimpleInjectorContainer => InternalSimpleInjectorContainer;

  internal ISimpleInjectorContainerInternal InternalSimpleInjectorContainer
  {
    get => container ??= new SimpleInjectorContainer(selratiaDiBuilder.DiBootstrapLogger);
    set => container = value;
  }
}
