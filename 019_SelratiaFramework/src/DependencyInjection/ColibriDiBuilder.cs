/*
 * Result of ColibriDependencyInjection.Build, which holds the bootstrap logger; the message
 * formats take the bindings type as {0}.
 */
using System;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Exception = System.Exception;

namespace Selratia.Framework.DependencyInjection;

public class ColibriDiBuilder
{
    public const string WarningRegisterSameBindingsTwiceFormat = "Attempted to register the same bindings class twice: '{0}'";
    
    public static string ErrorCouldNotActivateForRegistration = "Could not activate or cast to ColibriDiBindings: '{0}'";

    /// <summary>
    /// Internal, so instances come only from Build within this assembly.
    /// </summary>
    internal ColibriDiBuilder(IColibriLogger diBootstrapLogger)
    {
        DiBootstrapLogger = diBootstrapLogger;
    }

    public IColibriLogger DiBootstrapLogger { get; }
}
