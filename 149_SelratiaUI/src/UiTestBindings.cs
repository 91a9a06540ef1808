/*
 * Binds the manual tinting command interface to its concrete class for the UI, so whoever resolves
 * it from this container gets OpenManualTintingCommand.
 */
using ColibriBindings = Selratia.Framework.DependencyInjection.ColibriDiBindings;
using IContainer = Selratia.Framework.DependencyInjection.IContainer;
using IOpenManualTintingCommand = Selratia.Ui.Commands.IOpenManualTintingCommand;
using LifeStyle = Selratia.Framework.DependencyInjection.LifeStyle;
using OpenManualTintingCommand = Selratia.Ui.Commands.OpenManualTintingCommand;

namespace Selratia.Ui;

public class UiTestBindings : ColibriBindings
{
    public override void Register(IContainer container)
    {
        // Singleton lifestyle means resolvers are meant to share one command instance rather than
        // receive new ones.
        container.Register<IOpenManualTintingCommand, OpenManualTintingCommand>(LifeStyle.Singleton);
    }
}
