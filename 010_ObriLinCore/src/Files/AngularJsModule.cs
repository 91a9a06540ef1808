using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ObriLin.Core.Files
{
    /// <summary>
    /// An angular javaScript module. Use this for AngularJsModules that are eventually used for every view/window.
    /// </summary>
    public class AngularJsModule : ISerializable
    {
        /// <summary>
        /// The JavaScript exposing this AngularJsModule.
        /// </summary>
        public List<FileBase> ModuleFiles { get; private set; }

        /// <summary>
        /// The name of this AngularJsModule. This is e.g. the name that is used to reference it in other modules as a dependency, resp. to include it in the 
        /// root module of your application.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="moduleName">The name of the Module.</param>
        /// <param name="moduleFiles">An IEnumerable of FileBase that should be used to create this AngularJsModule.</param>
        public AngularJsModule(string moduleName, IEnumerable<FileBase> moduleFiles)
            : this(moduleName)
        {
            ModuleFiles = new List<FileBase>();
            foreach (var moduleFile in moduleFiles)
            {
                ModuleFiles.Add(moduleFile);
            }
        }

        /// <summary>
        /// This constructor should be used to create the AngularJsModule and then add files later on with .AddFile(...);
        /// </summary>
        /// <param name="moduleName">The name of the Module/</param>
        public AngularJsModule(string moduleName)
        {
            ModuleFiles = new List<FileBase>();
            Name = moduleName;
        }

        /// <summary>
        /// Add file to AngularJsModule.
        /// </summary>
        public void AddFile(JsFile file)
        {
            ModuleFiles.Add(file);
        }

        #region Static Modules

        /// <summary>
        /// One list shared by the whole process. It has no locking, so adding or clearing while
        /// another thread reads it is not guarded.
        /// </summary>
        private static List<AngularJsModule> staticModules = new List<AngularJsModule>();

        /// <summary>
        /// The internal setter swaps the whole list, and later adds and clears act on the new
        /// instance.
        /// </summary>
        internal static List<AngularJsModule> StaticModules
        {
            get { return staticModules; }
            set { staticModules = value; }
        }

        /// <summary>
        /// Add a module to be included by every angular module in the application.
        /// Use this to include external modules that are intended to be available in the application before 
        /// the application has started.
        /// </summary>
        public static void AddStaticNgModule(AngularJsModule module)
        {
            var moduleExists = false;
            foreach (var angularJsModule in staticModules)
            {
                if (angularJsModule.Name == module.Name)
                {
                    moduleExists = true;
                }
            }
            if (!moduleExists)
                staticModules.Add(module);
        }

        /// <summary>
        /// Delete all static modules.
        /// </summary>
        public static void ClearStaticModules()
        {
            staticModules.Clear();
        }


        /// <summary>
        /// Returns a copy, so callers can iterate it while the static list changes.
        /// </summary>
        public static IList<AngularJsModule> GetStaticModules()
        {
            return staticModules.ToList();
        }

        #endregion

        /// <summary>
        /// Deserialization constructor; the keys "ModuleFiles" and "Name" must match those written
        /// by GetObjectData. A stored value of another type makes ModuleFiles null.
        /// </summary>
        public AngularJsModule(SerializationInfo info, StreamingContext context)
        {
            ModuleFiles = info.GetValue("ModuleFiles", typeof(List<FileBase>)) as List<FileBase>;
            Name = info.GetString("Name");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ModuleFiles", ModuleFiles);
            info.AddValue("Name", Name);
        }
    }
}
