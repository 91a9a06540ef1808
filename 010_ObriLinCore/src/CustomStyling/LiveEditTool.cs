using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using ObriLin.Core.Configuration;
using ObriLin.Core.DataTemplateManagement;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Files;
using ObriLin.Core.Logging;

namespace ObriLin.Core.CustomStyling
{
	/// <summary>
	/// Can lead to creation of custom.css and copying of all Css files
	/// to override them.
	/// Realizes a simple live edit mode.
	/// </summary>
	public static class LiveEditTool
	{
		/// <summary>
		/// Every member here is static, so live edit state is shared by the whole process and only
		/// one working directory can be active at a time.
		/// </summary>
		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof (LiveEditTool));
		/// <summary>
		/// Keyed by the resource's full namespace and filled only on first sight, so the first
		/// module that registers a resource owns its mapping; later duplicates are ignored.
		/// </summary>
		internal static readonly Dictionary<string, RamphastosResource> FileMapping = new();
		private static string? currentWorkingDirectory;
		private static FileSystemWatcher? fileSystemWatcher;

		public static bool LiveEditEnabled { get; private set; }

		public static event ResourceChangedHandler? ResourceChanged;

		/// <summary>
		/// Null until a start call has run SetAndCheckFolder.
		/// </summary>
		public static string WorkingDirectory => currentWorkingDirectory!;

		/// <summary>
		/// Start the live edit mode for the given module and creates a working directory
		/// to retrieve the files this directory. Enables fast reloading of the
		/// </summary>
		/// <typeparam name="T">The module which you want to use (normally your inherited ObriLinModuleMvvm base)</typeparam>
		/// <param name="workingDirectory">The directory which will be used as working directory</param>
		/// <param name="forceOverwrite">Default false. If true, the content in the given working directory will be overriden</param>
		public static void StartLiveEditMode<T>(string workingDirectory, bool forceOverwrite = false) where T : RamphastosWindowModel
		{
			try
			{
				// This runs before anything else, so a second start with a different folder throws
				// before the running watcher is touched; the catch below only logs it.
				SetAndCheckFolder(workingDirectory);
				// The watcher is stopped while files are copied, so the copying itself raises no
				// change events, and it is restarted at the end.
				StopDirectoryWatch();
				Logger.Debug("Starting live-edit mode for application model type '" + typeof (T) + "' with working dir: " + workingDirectory);

				EnsureDirExists(workingDirectory);
				FillWorkingDirectory(RamphastosModuleStorage.GetModule<T>(), workingDirectory, forceOverwrite);

				// The full reload is sent before LiveEditEnabled turns true, and only on the first
				// start; later starts with the same folder add files without a reload.
				EnableAndEnsureUpdateHappensIfRequired();

				StartDirectoryWatch(workingDirectory);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to start live edit mode.", ex);
			}
		}
		/// <summary>
		/// Start the live edit mode for the given module and creates a working directory
		/// to retrieve the files this directory. Enables fast reloading of the
		/// </summary>
		/// <param name="module">The module which you want to use (normally your inherited ObriLinModuleMvvm base)</param>
		/// <param name="workingDirectory">The directory which will be used as working directory</param>
		/// <param name="forceOverwrite">Default false. If true, the content in the given working directory will be overriden</param>
		public static void StartLiveEditMode(RamphastosModule module, string workingDirectory, bool forceOverwrite = false)
		{
			try
			{
				SetAndCheckFolder(workingDirectory);
				StopDirectoryWatch();
				Logger.Debug("Starting live-edit mode for module '" + module.GetType() + "'with working dir: " + workingDirectory);

				EnsureDirExists(workingDirectory);
				FillWorkingDirectory(module, workingDirectory, forceOverwrite);

				EnableAndEnsureUpdateHappensIfRequired();

				StartDirectoryWatch(workingDirectory);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to start live edit mode.", ex);
			}
		}

		/// <summary>
		/// Start the live edit mode for the given modules and creates a working directory
		/// to retrieve the files this directory. Enables fast reloading of the
		/// </summary>
		/// <param name="modules">The modules which you want to use (normally your inherited ObriLinModuleMvvm base), normally you would call RamphastosModuleStoarge.GetAllModules()</param>
		/// <param name="workingDirectory">The directory which will be used as working directory</param>
		/// <param name="forceOverwrite">Default false. If true, the content in the given working directory will be overriden</param>
		public static void StartLiveEditMode(IList<RamphastosModule> modules, string workingDirectory, bool forceOverwrite = false)
		{
			try
			{
				SetAndCheckFolder(workingDirectory);
				StopDirectoryWatch();
				Logger.Debug("Starting live-edit mode for multiple modules with working dir: " + workingDirectory);
			
				EnsureDirExists(workingDirectory);
				FillWorkingDirectory(modules, workingDirectory, forceOverwrite);

				EnableAndEnsureUpdateHappensIfRequired();

				StartDirectoryWatch(workingDirectory);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to start live edit mode.", ex);
			}
		}

		private static void SetAndCheckFolder(string workingDirectory)
		{
			// The same folder may be started again while enabled. A different folder throws,
			// because StartDirectoryWatch keeps an existing watcher and would go on watching the
			// old path.
			if (LiveEditEnabled && workingDirectory != currentWorkingDirectory)
				// Starting several times is okay though because we cannot 
				// start stop directory watch at other directory. If we don't have this check,
				// we would have two fs watch instance watching two different directories.
				throw new InvalidOperationException("Live edit was already started with working directory '" + currentWorkingDirectory +
				                                    "'. You cannot start again with the different directory '" + workingDirectory +
				                                    "'. If you want to change the directory please call StopLiveEdit() first.");

			currentWorkingDirectory = workingDirectory;
		}

		private static void EnableAndEnsureUpdateHappensIfRequired()
		{
			if (!LiveEditEnabled)
			{
				// Sends every mapped link, so the views reload from the working folder copies.
				OnResourceChanged(FileMapping.Values.ToList().Select(ramphastosResource => ramphastosResource.GetLink()).ToList());
				LiveEditEnabled = true;
			}
		}

		public static void StopLiveEdit()
		{
			if (LiveEditEnabled)
			{
				// Sends every link once more, so the views reload the embedded originals.
				OnResourceChanged(
					FileMapping.Values.ToList().Select(ramphastosResource => ramphastosResource.GetLink()).ToList());
				// Stop overriding mechanism in FileRescource Class, we don't want this to be
				// active in production mode.
				LiveEditEnabled = false;

				StopDirectoryWatch();
			}
		}

		/// <summary>
		/// Deletes everything in the folder, including files the user put there by hand. It is
		/// refused while live edit is on, so the watcher never sees the deletions.
		/// </summary>
		public static void ClearLiveEdit()
		{
			if (LiveEditEnabled)
				throw new InvalidOperationException("You cannot clear live edit working directory while live mode is enabled. Please call StopLiveEdit() first.");
			
			// Directory.Exists returns false for null, so clearing before any start does nothing.
			if (Directory.Exists(currentWorkingDirectory))
			{
				DirectoryInfo di = new DirectoryInfo(currentWorkingDirectory!);
				foreach (FileInfo file in di.GetFiles()) { file.Delete(); }
				foreach (DirectoryInfo subDirectory in di.GetDirectories()) { subDirectory.Delete(true); }
			}
		}

		private static void EnsureDirExists(string directory)
		{
			if (!Directory.Exists(directory))
				Directory.CreateDirectory(directory);
		}

		private static void FillWorkingDirectory(RamphastosModule module, string directory, bool forceOverwrite = false)
		{
			try
			{
				Logger.Debug("Attempting to fill the working directory " + directory);
				foreach (RamphastosResource resource in GetResourcesForLiveEdit(module))
				{
					// Without forceOverwrite, files that already exist are kept, so edits survive
					// a restart.
					if (forceOverwrite || !File.Exists(directory + "/" + resource.LiveEditPath))
					{
						try
						{
							Stream st = RamphastosResourceGetter.GetResource(resource);
							EnsureDirExists(directory + "/" + resource.GetLiveEditSubDirectoryPath());
							using (FileStream fileStream = File.Create(directory + "/" + resource.LiveEditPath))
							{
								// Rewinds because the getter may return a stream that has already
								// been read.
								st.Seek(0, SeekOrigin.Begin);
								st.CopyTo(fileStream);
							}
						}
						catch (ResourceNotFoundException resourceNotFoundException)
						{
							Logger.Error("Could not read resource '" + resource.GetFullNamespace() + "'. Live Edit disabled for this resource.", resourceNotFoundException);
						}
						catch (Exception ex)
						{
							Logger.Error("Error while preparing live edit for resource '" + resource.GetFullNamespace() + "'. Live Edit disabled for this resource.", ex);
						}
					}

					// The mapping is written even when the copy failed, so GetStreamRetriever has
					// to check that the file exists.
					WriteMapping(resource);

				}
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to write module for live edit: " + module.GetType(), ex);
			}
		}

		private static void WriteMapping(RamphastosResource resource)
		{
			if (!FileMapping.ContainsKey(resource.GetFullNamespace()))
				FileMapping.Add(resource.GetFullNamespace(), resource);
		}

		private static void FillWorkingDirectory(IList<RamphastosModule> modules, string directory, bool forceOverwrite = false)
		{
			foreach (RamphastosModule module in modules)
			{
				FillWorkingDirectory(module, directory, forceOverwrite);
			}
		}

		private static IList<RamphastosResource> GetResourcesForLiveEdit(RamphastosModule module)
		{
			IList<RamphastosResource> resources = new List<RamphastosResource>();
		
			RetrieveModuleContentForLiveEdit(module.HeaderContent, resources);
			RetrieveModuleContentForLiveEdit(module.FooterContent, resources);
			RetrieveModuleContentForLiveEdit(module.AdditionalModuleResourcesInternal, resources);
		
			// Templates and AngularJS module files come from other sources than the tag lists, so
			// each has its own flag.
			if (RamphastosConfig.LiveEditFlags.HasFlag(ObriLin.Core.Configuration.LiveEditFlags.RegisteredTemplates))
				RetrieveModuleContentForLiveEdit(module.DataTemplateManager, resources);
		
			if (RamphastosConfig.LiveEditFlags.HasFlag(ObriLin.Core.Configuration.LiveEditFlags.AngularModuleFiles))
				RetrieveAngularJsModuleContentForLiveEdit(module, resources);
		
			// LiveEditFiles is only checked here and logged. A configured file that no module
			// contains still gets no working copy.
			if (RamphastosConfig.LiveEditFiles != null)
			{
				foreach (RamphastosResource fileToForceCopy in RamphastosConfig.LiveEditFiles)
				{
					if (!resources.Contains(fileToForceCopy))
					{
						Logger.Error($"The specified File '{fileToForceCopy.GetFullNamespace()}' in RamphastosConfig.LiveEditFiles is missing in the used module.");
					}
				}
			}
		
			return resources;
		}

		private static void RetrieveModuleContentForLiveEdit(IList<ITagCreator> tagCreators, IList<RamphastosResource> resources)
		{
			foreach (ITagCreator tagCreator in tagCreators)
			{
				if (tagCreator is RamphastosResource ramphastosResource)
				{
					// Only CSS, JS and HTML resources allowed by their flags are copied. Other
					// resource types are skipped without a message.
					if (((ramphastosResource is CssFile && RamphastosConfig.LiveEditFlags.HasFlag(ObriLin.Core.Configuration.LiveEditFlags.CssFiles)) ||
					     (ramphastosResource is JsFile && RamphastosConfig.LiveEditFlags.HasFlag(ObriLin.Core.Configuration.LiveEditFlags.JsFiles)) ||
					     (ramphastosResource is HtmlTemplate && RamphastosConfig.LiveEditFlags.HasFlag(ObriLin.Core.Configuration.LiveEditFlags.HtmlFiles))))
					{
						AddResourceIfAllowed(ramphastosResource, resources);
					}
				}
				else if (tagCreator is EmbeddedJavaScript)
					Logger.Warn($"Embedded JavaScript with identifier '{tagCreator.Identifier}' cannot be editedin live edit mode.");
			}
		}
		private static void RetrieveModuleContentForLiveEdit(IList<RamphastosResource> moduleContent, IList<RamphastosResource> resources)
		{
			foreach (RamphastosResource ramphastosResource in moduleContent)
			{
				AddResourceIfAllowed(ramphastosResource, resources);
			}
		}

		private static void RetrieveModuleContentForLiveEdit(IRamphastosDataTemplateManager dataTemplateManager, IList<RamphastosResource> resources)
		{
			foreach (RamphastosView ramphastosView in dataTemplateManager.Views)
			{
				AddResourceIfAllowed(ramphastosView.Template, resources);
			}
		}
		
		private static void RetrieveAngularJsModuleContentForLiveEdit(RamphastosModule module, IList<RamphastosResource> resources)
		{
			foreach (AngularJsModule angularJsModule in module.AngularJsModules)
			{
				foreach (FileBase angularJsModuleFile in angularJsModule.ModuleFiles)
				{
					AddResourceIfAllowed(angularJsModuleFile, resources);
				}
			}
		}

		/// <summary>
		/// A null LiveEditFiles means no filter, while an empty list means nothing is allowed.
		/// </summary>
		private static void AddResourceIfAllowed(RamphastosResource resource, IList<RamphastosResource> resources)
		{
			//Add all resources if no live edit files are configured
			if (RamphastosConfig.LiveEditFiles == null)
			{
				resources.Add(resource);
				return;
			}

			if (RamphastosConfig.LiveEditFiles.Count(x => x.Equals(resource)) > 0)
				resources.Add(resource);
		}

		/// <summary>
		/// The assembly argument is not used; the lookup uses only the namespace key. A null result
		/// means "no override", so the caller falls back to the embedded resource.
		/// </summary>
		public static Func<Stream?>? GetStreamRetriever(Assembly assembly, string file)
		{
			if (FileMapping.TryGetValue(file, out RamphastosResource? resource))
			{
				string filename = currentWorkingDirectory + "/" + resource.LiveEditPath;
				// The existence check is done once, when the retriever is built. A file deleted
				// later is caught inside the lambda, which then returns null.
				if (!File.Exists(filename))
					return null;
				return () =>
				       {
					       try
					       {
						       // The file is copied into memory and closed right away, and
						       // FileShare.ReadWrite lets the editor keep the file open, so
						       // reading never blocks a save.
						       MemoryStream ms = new MemoryStream();

						       using (StreamReader reader = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
						       {
							       reader.BaseStream.CopyTo(ms);
						       }

						       ms.Seek(0, SeekOrigin.Begin);
						       ms.Position = 0;

						       return ms;
					       }
					       catch (Exception ex)
					       {
						       Logger.Error($"Could not read file '{filename}' in live edit mode.", ex);
						       return null;
					       }
				       };
			}

			return null;
		}

		private static void StartDirectoryWatch(string workingDirectory)
		{
			if (fileSystemWatcher != null)
				return;

			fileSystemWatcher = new FileSystemWatcher();
			// Backslashes are used because the mapping paths are written with forward slashes.
			fileSystemWatcher.Path = workingDirectory.Replace('/', '\\');

			// LastAccess is included, so a plain read can also raise Changed and reload the file.
			fileSystemWatcher.NotifyFilter = NotifyFilters.FileName
			                                 | NotifyFilters.DirectoryName
			                                 | NotifyFilters.LastWrite
			                                 | NotifyFilters.LastAccess;

			// Add event handlers.
			fileSystemWatcher.IncludeSubdirectories = true;
			// Deleted and Renamed are not handled. Removing or renaming a file does not reload it.
			fileSystemWatcher.Changed += OnChanged;
			fileSystemWatcher.Created += OnChanged;

			// Begin watching.
			fileSystemWatcher.EnableRaisingEvents = true;
		}
		private static void StopDirectoryWatch()
		{
			if (fileSystemWatcher == null)
				return;
			// Remove event handlers.
			fileSystemWatcher.Changed -= OnChanged;
			fileSystemWatcher.Created -= OnChanged;

			fileSystemWatcher.Dispose();
			fileSystemWatcher = null;
		}

		private static void OnChanged(object source, FileSystemEventArgs e)
		{
			if (e.ChangeType == WatcherChangeTypes.Created || e.ChangeType == WatcherChangeTypes.Changed)
			{
				FileChanged(e);
			}
		}

		private static void FileChanged(FileSystemEventArgs e)
		{
			// A change to a folder reloads every mapped resource whose LiveEditPath starts with
			// that folder's relative name, for example "css" matches "css/site.css".
			if (Directory.Exists(e.FullPath))
			{
				var attr = System.IO.File.GetAttributes(e.FullPath);
				if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
				{
					//It is a directory, reload all files starting with this name
					string directory = e.Name.Replace("\\", "/");
					var foundFileResources = FileMapping.Values.Where(x => x.LiveEditPath.StartsWith(directory)).ToList();
					if (foundFileResources.Any())
					{
						IList<string> urlsToReload = new List<string>();
						foreach (var foundFileResource in foundFileResources)
						{
							urlsToReload.Add(foundFileResource.GetLink());
						}
						OnResourceChanged(urlsToReload);
					}
				}
			}
			else
			{
				//It is a single file
				string fileName = e.Name.Replace("\\", "/");
				var foundFileResources = FileMapping.Values.Where(x => x.LiveEditPath == fileName).ToList();
				if (foundFileResources.Any())
				{
					OnResourceChanged(foundFileResources.Select(ramphastosResource => ramphastosResource.GetLink()).ToList());
				}
			}
		}
		/// <summary>
		/// Nothing is sent when there are no subscribers or the list is empty.
		/// </summary>
		internal static void OnResourceChanged(IList<string> fileUrls)
		{
			if (ResourceChanged == null) return;
			if (fileUrls.Count == 0) return;
			ResourceChanged(fileUrls);
		}
	}
}
