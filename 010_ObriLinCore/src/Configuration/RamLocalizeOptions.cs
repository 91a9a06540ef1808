using System.Collections.Generic;
using System.Reflection;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Configuration
{
	/// <summary>
	/// Provides the possibility to configure certain behaviours of RamLocalize,
	/// namely how it is handled in relationship between view models and views.
	///
	/// The values being defaulted to false are only registered
	/// if you use RamLocalize.
	/// </summary>
	public class RamLocalizeOptions
	{
		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamLocalizeOptions));

		/// <summary>
		/// Keyed by the full name of the assembly whose views are being translated.
		/// </summary>
		internal Dictionary<string, Assembly> AlternateTranslationProviders = new Dictionary<string, Assembly>();

		public RamLocalizeOptions()
		{
			PerView = false;
			RamLocalizeResxFileName = "RamLocalize";
		}

		/// <summary>
		/// Register a different assembly to provide translations from instead of the one that
		/// translates localizers in module view/viewmodels.
		///
		/// Useful for when the language data is not in the same assembly as the RamphastosViews,
		/// e.g. if you have a shared resource assembly.
		/// </summary>
		/// <param name="assembly">The assembly to alter the behavior of</param>
		/// <param name="alternateAssembly">The altnerative assebmly to use for translations</param>
		/// <example>RamLocalizeOptions.RegisterAlternateTranslationProvider(Assembly.GetExecutingAssembly(),
		/// typeof(CommonResources).Assembly);</example>
		public void RegisterAlternateTranslationProvider(Assembly assembly, Assembly alternateAssembly)
		{
			// The first registration wins. A conflicting second one, compared by full name, is
			// logged and ignored.
			if (!AlternateTranslationProviders.ContainsKey(assembly.FullName!))
			{
				AlternateTranslationProviders.Add(assembly.FullName!, alternateAssembly);
			}
			else if (AlternateTranslationProviders[assembly.FullName!].FullName != alternateAssembly.FullName)
			{
				Logger.Error("Trying to register two different alternate translation provider assemblies hints for the same assembly. Assembly: '" + assembly.FullName + "' Namespaces: '" +
							 AlternateTranslationProviders[assembly.FullName!].FullName + "' and '" + alternateAssembly.FullName + "'");
			}
		}

		/// <summary>
		/// Null means the assembly translates its own localizers.
		/// </summary>
		public Assembly? GetAlternateTranslationProviderIfAvailable(Assembly assembly)
		{
			if (AlternateTranslationProviders.TryGetValue(assembly.FullName!, out Assembly? returnValue))
				return returnValue;
			return null;
		}

		/// <summary>
		/// By default, localizers defined in view models, are applied by default
		/// to the output of all views used by a view model.	/// Hence Hungarian translations got written to index.html and to
		/// another for english to login.html
		///
		/// If set to true, this is prevented and each View will only receive
		/// localizers from the mounted ViewModel.
		///
		/// This also results in the effect that different views might have different
		/// hungarian or english dialects, since the selection of the key/value pair resides
		/// in the view model, and not in the view.
		/// </summary>
		public bool PerView { get; set; }

		/// <summary>
		/// If you plan to use a custom resx file or several resx files to provide translations
		/// for RamLocalize, please define the basic name here. <br />
		/// i.e. if your resource files are named RamLocalize.resx, RamLocalize.hu-hun.resx, ...
		/// set this value to RamLocalize. If you pass an empty value here everything belonging to
		/// the default RamLocalize resouces is ignored.
		/// <br />
		/// Defaults to "RamLocalize" if not set.
		/// </summary>
		public string RamLocalizeResxFileName { get; set; }
	}
}
