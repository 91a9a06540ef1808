/*
 * Serves an embedded bacpac resource as a stream, named by this class's namespace plus the file
 * name.
 */
using System.IO;
using System.Reflection;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.Demo.DemoDatabases;

public class DemoDatabaseProvider : IDemoDatabaseProvider
{
	private static readonly Assembly ExecutingAssembly = Assembly.GetExecutingAssembly();

	/// <summary>
	/// Each read opens a new stream, or returns null if the resource is missing.
	/// </summary>
	public Stream DemoData => ExecutingAssembly.GetManifestResourceStream(GetFullResourceName(resourceName: "DemoData.bacpac"));
	
	private static string GetFullResourceName(string resourceName) => typeof(DemoDatabaseProvider).Namespace + "." + resourceName;
}
