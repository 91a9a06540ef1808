/*
 * Describes an installable Windows service by executable file name and service name, and produces
 * its sc command line. It resolves a command kind through the supplied lookup, here
 * WindowsServiceCommandType.FromEnum, then passes Name and the executable path on to that command.
 */
using System;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Constants
{
    public class WindowsServiceType
    {
        private WindowsServiceType(string executable, string name,
            Func<WindowsServiceCommandTypeEnum, IWindowsServiceCommandType> typeGetter)
        {
            Executable = executable;
            Name = name;
            TypeGetter = typeGetter;
        }

        public string Executable { get; }

        public string Name { get; }

        private Func<WindowsServiceCommandTypeEnum, IWindowsServiceCommandType> TypeGetter { get; }

        public static readonly WindowsServiceType EvmeriaControl = new(
            "Colibri.Startup.DORRORO.WindowsService.exe", "EvmeriaControlService", WindowsServiceCommandType.FromEnum);

        public static readonly WindowsServiceType CalculationServerNode = new(
            "TODO", "Colibri-Calculation-Server-Node", WindowsServiceCommandType.FromEnum);

        public string GetCommand(WindowsServiceCommandTypeEnum commandTypeEnum, string absolutePathToExecutable)
        {
            var windowsServiceCommandType = TypeGetter.Invoke(commandTypeEnum);
            Check.ArgumentNullCheck(absolutePathToExecutable, nameof(absolutePathToExecutable), nameof(GetCommand));
            // Guards the lookup result, which is null for an unregistered command kind. Executable
            // is not used here; only the absolute path passed in reaches the command.
            Check.NullCheck(windowsServiceCommandType, nameof(windowsServiceCommandType), nameof(GetCommand));
            
            return windowsServiceCommandType.GetCommand(Name, absolutePathToExecutable);
        }
    }
}
