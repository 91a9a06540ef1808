/*
 * Binding module for the auth services. Register delegates to the public static StaticRegister, so
 * the same registrations can be applied without an instance.
 */
using Selratia.Framework.DependencyInjection;

namespace Selratia.Auth.Infrastructure.IocBindings;

public class AuthBindings: ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        StaticRegister(container);
    }

    public static void StaticRegister(IContainer container)
    {
        // Facades
        FacadeBinding.Register(container);
    }
}
