/*
 * Caches each assembly's manifest resource names under its full name, so the reflection call
 * normally runs once per assembly and later lookups return the stored array.
 */
using System.Collections.Concurrent;
using System.Reflection;

namespace ObriLin.Core.Files;

public static class AssemblyResourceNamesCache
{
    private static ConcurrentDictionary<string, string[]> assemblyEmbeddedResourceNames = new();

    public static string[] GetEmbeddedResourceNames(Assembly assembly)
    {
        string[] resultArray;
        if (assemblyEmbeddedResourceNames.TryGetValue(assembly.FullName, out resultArray))
        {
            return resultArray;
        }

        resultArray = assembly.GetManifestResourceNames();

        // If two threads miss at the same time, both compute the names; TryAdd keeps the first
        // array and the other caller returns its own.
        assemblyEmbeddedResourceNames.TryAdd(assembly.FullName, resultArray);
        return resultArray;
    }

}
