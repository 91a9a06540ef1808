/*
 * Builds command lines for the Windows sc tool to create, delete, start or stop a service. There
 * is one instance per command kind, each registered by enum value so that FromEnum can resolve it.
 */
using System.Collections.Generic;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Constants
{
    public class WindowsServiceCommandType : IWindowsServiceCommandType
    {
        private WindowsServiceCommandType(
            WindowsServiceCommandTypeEnum typeEnum,
            string command,
            string options
        )
        {
            // Both values must be non-null, but empty options are allowed and are used by three of
            // the four commands.
            Check.ArgumentNullCheck(command, nameof(command), ".ctor");
            Check.ArgumentNullCheck(options, nameof(options), ".ctor");

            TypeEnum = typeEnum;
            Command = command;
            Options = options;
            
            Dictionary.Add(TypeEnum, this);
        }

        private WindowsServiceCommandTypeEnum TypeEnum { get; }
        private string Command { get; }
        private string Options { get; }

        private static readonly Dictionary<WindowsServiceCommandTypeEnum, WindowsServiceCommandType> Dictionary = new();

        public static readonly WindowsServiceCommandType Install = new(
            WindowsServiceCommandTypeEnum.Install, "create", "start=auto");

        public static readonly WindowsServiceCommandType Uninstall = new(
            WindowsServiceCommandTypeEnum.Uninstall, "delete", "");

        public static readonly WindowsServiceCommandType Start = new(
            WindowsServiceCommandTypeEnum.Start, "start", "");

        public static readonly WindowsServiceCommandType Stop = new(
            WindowsServiceCommandTypeEnum.Stop, "stop", "");

        public string GetCommand(string serviceName, string absolutePathToExecutable)
        {
            // Start and stop need no binpath. Example: sc start "EvmeriaControlService".
            if (this == Stop || this == Start)
            {
                return $"sc {(Command)} \"{serviceName}\" {(Options)} ".Trim();
            }
            
            // For Install with service "Svc" and path C:\s.exe, this gives sc create "Svc"
            // binpath= "C:\s.exe" start=auto. sc expects the space after "binpath=". Trim removes
            // the trailing spaces left when Options is empty, as it is for Uninstall.
            return $"sc {(Command)} \"{serviceName}\" binpath= \"{absolutePathToExecutable}\" {(Options)} ".Trim();
        }

        public override string ToString()
        {
            return TypeEnum.ToString();
        }

        public static WindowsServiceCommandType FromEnum(WindowsServiceCommandTypeEnum typeEnum)
        {
            // Returns null for an unregistered value; WindowsServiceType checks for that before
            // using the result.
            return Dictionary.TryGetValue(typeEnum, out var windowsServiceCommandType) 
                ? windowsServiceCommandType : null;
        }
    }
}
