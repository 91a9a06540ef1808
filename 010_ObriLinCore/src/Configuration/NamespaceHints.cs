/*
 * Keeps one root-namespace string per assembly, keyed by the assembly's full name, so any Assembly
 * object with the same full name finds it. The first registration wins: repeating the same
 * namespace changes nothing, and a conflicting one is logged as an error while the stored value
 * stays.
 */
using System.Collections.Generic;
using System.Reflection;
using ObriLin.Core.Logging;
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedAutoPropertyAccessor.Global
// ReSharper disable once UnusedMember.Global
// ReSharper disable once MemberCanBeMadeStatic.Global

namespace ObriLin.Core.Configuration
{
	public class NamespaceHints
	{
		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(NamespaceHints));

		internal Dictionary<string, string> RootNamespaceHints = new();

		public void AddRootNamespaceHint(Assembly assembly, string rootNamespace)
		{
			if (!RootNamespaceHints.ContainsKey(assembly.FullName!))
			{
				RootNamespaceHints.Add(assembly.FullName!, rootNamespace);
			}
			else if (RootNamespaceHints[assembly.FullName!] != rootNamespace)
			{
				Logger.Error("Trying to register two different root-namespace hints for the same assembly. Assembly: '" + assembly.FullName + "' Namespaces: '" +
							 RootNamespaceHints[assembly.FullName!] + "' and '" + rootNamespace + "'");
			}
		}

		public string? GetRootNamespaceHint(Assembly assembly)
		{
			// Null means no hint was registered under this assembly's full name.
			if (RootNamespaceHints.TryGetValue(assembly.FullName!, out string? returnValue))
				return returnValue;
			return null;
		}
	}
}
