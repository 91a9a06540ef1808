/*
 * Describes the concrete type behind an ICalc as its full type name, its assembly's full name and
 * the assembly file's product version, with a placeholder for each part that is missing.
 */
using System.Diagnostics;
using System.Reflection;

namespace Selratia.ScientificEngine.Abstractions
{
    public static class ICalcExtensions
    {
        public static string GetCalcImplementationInfo(this ICalc calc)
        {
            var type = calc.GetType();
            var assembly = Assembly.GetAssembly(type);
            // The version is read from the assembly file at its Location; without an assembly this
            // stays null, so the next step falls back to the placeholder.
            var fvi = assembly != null ? FileVersionInfo.GetVersionInfo(assembly.Location) : null;
            var productVersion = fvi?.ProductVersion ?? "<no product version>";
            var info = $"{type.FullName ?? "<no name>"} from {assembly?.FullName ?? "<no assembly>"} - {productVersion}";
            return info;
        }
    }
}
