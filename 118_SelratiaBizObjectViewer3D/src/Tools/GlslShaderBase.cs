/*
 * Builds and rebuilds an OpenGL shader program from GLSL text stored as embedded assembly
 * resources. Vertex and fragment files are kept as parallel lists of names and sources, and each
 * name also becomes a #define so shader code can test which files are present. Every change to
 * these lists goes through CompileAndLink, which replaces the program and empties the cached
 * uniform and attribute locations. After any add, remove or Clear, locations must therefore be
 * fetched again through the Get methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using OpenTK.Graphics.OpenGL;
using System.Reflection;

namespace Selratia.Biz.ObjectViewer3D.Tools
{
    public class GlslShaderBase
    {
        /// <summary>
        /// Location caches keyed by GLSL identifier. The Get methods fill them lazily, and every
        /// relink empties them, because a location belongs to one program object.
        /// </summary>
        private readonly IDictionary<string, int> uniformDictionary = new Dictionary<string, int>();
        private readonly IDictionary<string, int> attributeDictionary = new Dictionary<string, int>();

        /// <summary>
        /// True when the file name was loaded as a vertex or fragment source, which is when its
        /// #define appears in the assembled code.
        /// </summary>
        public bool IsDefined(string define)
        {
            return (vertexDefines.Contains(define) || fragmentDefines.Contains(define));
        }

        /// <summary>
        /// Each defines list is index-aligned with its sources list: entry i names the file whose
        /// text is at sources[i]. Files added later are inserted at the front, so constructor files
        /// stay at the end.
        /// </summary>
        private readonly IList<string> fragmentDefines = new List<string>();
        /// <summary>
        /// Text of Tools.frag from this assembly, placed after the defines and before every
        /// fragment source.
        /// </summary>
        private readonly string fragmentToolsSource;
        private readonly IList<string> fragmentSources = new List<string>();

        private readonly IList<string> vertexDefines = new List<string>();
        private readonly IList<string> vertexSources = new List<string>();

        public GlslShaderBase(Assembly assembly, string glslPath, string mainVertexShaderFile,
            string mainFragmentShaderFile) : this(assembly, glslPath, new[] { mainVertexShaderFile },
            new[] { mainFragmentShaderFile })
        {
        }

        /// <summary>
        /// Loads the shared tools text, then each file from the given assembly under glslPath. A
        /// file name repeated within either list throws before anything is compiled, and the
        /// program is built once at the end.
        /// </summary>
        public GlslShaderBase(Assembly assembly, string glslPath, IEnumerable<string> vertexShaderFiles,
            IEnumerable<string> fragmentShaderFiles)
        {
            fragmentToolsSource = GetSourceCode(Assembly.GetExecutingAssembly(), "Selratia.Biz.ObjectViewer3D.GLSL.",
                "Tools.frag");
            foreach (var vertexshader in vertexShaderFiles)
            {
                if (vertexDefines.Contains(vertexshader))
                    throw new ApplicationException("same vertexshader twice to constructor");
                vertexDefines.Add(vertexshader);
                vertexSources.Add(GetSourceCode(assembly, glslPath, vertexshader));
            }

            foreach (var fragmentShaderFile in fragmentShaderFiles)
            {
                if (fragmentDefines.Contains(fragmentShaderFile))
                    throw new ApplicationException("same fragmentshader twice to constructor");
                fragmentDefines.Add(fragmentShaderFile);
                fragmentSources.Add(GetSourceCode(assembly, glslPath, fragmentShaderFile));
            }

            CompileAndLink();
        }

        public IDictionary<string, int> Attributes
        {
            get { return attributeDictionary; }
        }

        public IDictionary<string, int> Uniforms
        {
            get { return uniformDictionary; }
        }

        /// <summary>
        /// Zero until the first CompileAndLink, then the handle of the program created by the
        /// latest rebuild.
        /// </summary>
        public int ProgramId { get; private set; }

        /// <summary>
        /// Queries the current program and caches the result. Dictionary.Add throws on an
        /// identifier that is already cached, so GetUniformLocation, which checks the cache first,
        /// is the repeat-safe path. A name that is not an active uniform yields -1 from OpenGL, and
        /// that -1 is cached too.
        /// </summary>
        public int AddUniform(string glslIdentifier)
        {
            var id = GL.GetUniformLocation(ProgramId, glslIdentifier);
            Uniforms.Add(glslIdentifier, id);
            return id;
        }

        public int AddAttribute(string glslIdentifier)
        {
            var id = GL.GetAttribLocation(ProgramId, glslIdentifier);
            Attributes.Add(glslIdentifier, id);
            return id;
        }

        public void EnableVertexAttribArrays()
        {
            foreach (var attrib in Attributes.Values)
                GL.EnableVertexAttribArray(attrib);
        }

        public void DisableVertexAttribArrays()
        {
            foreach (var attrib in Attributes.Values)
                GL.DisableVertexAttribArray(attrib);
        }

        /// <summary>
        /// Enables only the attributes fetched so far, so attributes must be looked up before this
        /// call for their arrays to be enabled.
        /// </summary>
        public void StartRenderCommands()
        {
            GL.UseProgram(ProgramId);
            EnableVertexAttribArrays();
        }

        public void EndRenderCommands()
        {
            DisableVertexAttribArrays();
            GL.UseProgram(0);
        }

        /// <summary>
        /// Returns the cached location, or fetches and caches it. After a relink the cache is
        /// empty, so the first call for each name queries OpenGL again.
        /// </summary>
        public int GetUniformLocation(string glslIdentifier)
        {
            if (!Uniforms.TryGetValue(glslIdentifier, out var retVal))
            {
                retVal = AddUniform(glslIdentifier);
            }

            return retVal;
        }

        public int GetAttributeLocation(string glslIdentifier)
        {
            if (!Attributes.TryGetValue(glslIdentifier, out var retVal))
            {
                retVal = AddAttribute(glslIdentifier);
            }

            return retVal;
        }


        /// <summary>
        /// Keeps only the last vertex entry and the last fragment entry, which are the final
        /// constructor files, since added shaders go to the front. For example, ["Fog.vert",
        /// "Main.vert"] becomes ["Main.vert"]. Either list being empty makes the index -1 and
        /// throws.
        /// </summary>
        public void Clear()
        {
            // Backup the main shader
            var vsCode = vertexSources[vertexSources.Count - 1];
            var vsDef = vertexDefines[vertexDefines.Count - 1];

            var fsCode = fragmentSources[fragmentSources.Count - 1];
            var fsDef = fragmentDefines[fragmentDefines.Count - 1];

            // Clear all sources and defines
            vertexSources.Clear();
            vertexDefines.Clear();
            fragmentSources.Clear();
            fragmentDefines.Clear();

            // Put back the main shader only
            vertexSources.Add(vsCode);
            vertexDefines.Add(vsDef);
            fragmentSources.Add(fsCode);
            fragmentDefines.Add(fsDef);

            CompileAndLink();
        }

        /// <summary>
        /// Adds a vertex shader and compiles and links the program again.
        /// </summary>
        public void AddVertexShader(System.Reflection.Assembly assembly, string glslPath, string filename)
        {
            // A file that is already present is ignored here, whereas the constructor throws on a
            // duplicate.
            if (vertexDefines.Contains(filename))
                return;
            // Inserting at index 0 places the new source ahead of the existing ones in the
            // assembled code.
            vertexDefines.Insert(0, filename);
            vertexSources.Insert(0, GetSourceCode(assembly, glslPath, filename));
            CompileAndLink();
        }
        public void AddVertexShader(string filename)
        {
            AddVertexShader(System.Reflection.Assembly.GetExecutingAssembly(), "Selratia.Biz.ObjectViewer3D.GLSL.", filename);
        }

        public void AddFragmentShader(System.Reflection.Assembly assembly, string glslPath, string filename)
        {
            if (fragmentDefines.Contains(filename))
                return;
            fragmentDefines.Insert(0, filename);
            fragmentSources.Insert(0, GetSourceCode(assembly, glslPath, filename));
            try
            {
                CompileAndLink();
            }
            catch (Exception ex)
            {
                throw new Exception(
                    "Exception while compiling and linking. Added fragment shader file: " + filename + " Exception: " +
                    ex);
            }
        }

        public void AddFragmentShader(string filename)
        {
            AddFragmentShader(System.Reflection.Assembly.GetExecutingAssembly(), "Selratia.Biz.ObjectViewer3D.GLSL.", filename);
        }

        /// <summary>
        /// Removes the name and the source at the same index so the two lists stay aligned. An
        /// unknown name returns without a rebuild.
        /// </summary>
        public void RemoveVertexShader(string filename)
        {
            var index = vertexDefines.IndexOf(filename);
            if (index < 0)
                return;
            vertexDefines.RemoveAt(index);
            vertexSources.RemoveAt(index);
            CompileAndLink();
        }

        public void RemoveFragmentShader(string filename)
        {
            var index = fragmentDefines.IndexOf(filename);
            if (index < 0)
                return;
            fragmentDefines.RemoveAt(index);
            fragmentSources.RemoveAt(index);
            CompileAndLink();
        }

        /// <summary>
        /// The old program is deleted before a new handle is created. The caches are cleared
        /// because locations from the old program do not apply to the new one.
        /// </summary>
        private void CompileAndLink()
        {
            if (0 != ProgramId) GL.DeleteProgram(ProgramId);
            ProgramId = GL.CreateProgram();
            Compile(ShaderType.VertexShader);
            Compile(ShaderType.FragmentShader);
            Link(ProgramId);
            uniformDictionary.Clear();
            attributeDictionary.Clear();
        }

        /// <summary>
        /// A failed compile writes the full source and the info log to the console, then throws
        /// with the log. On success the shader is attached to the current program.
        /// </summary>
        private void Compile(ShaderType type)
        {
            var shader = GL.CreateShader(type);
            if (0 == shader) throw new ApplicationException("shader could not be created");
            var code = AssembleSourceCode(type);
            GL.ShaderSource(shader, code);
            GL.CompileShader(shader);
            GL.GetShader(shader, ShaderParameter.CompileStatus, out var status);
            if (status != 1)
            {
                GL.GetShaderInfoLog(shader, out var log);
                GL.DeleteShader(shader);
                Console.WriteLine("Error while compiling " + type + " with source\\n" + code + "\\n" + log);
                throw new ApplicationException("Error while compiling " + type + "\n\n" + log);
            }

            GL.AttachShader(ProgramId, shader);
        }

        /// <summary>
        /// For fragment files ["A.frag", "Main.frag"] the result is "#version 120", "#define
        /// A_frag", "#define Main_frag", the Tools.frag text, then each source after a newline.
        /// Dots become underscores because a macro name cannot contain a dot.
        /// </summary>
        private string AssembleSourceCode(ShaderType shaderType)
        {
            IList<string> defines;
            IList<string> sources;
            var toolFragmentSource = "";

            if (shaderType == ShaderType.VertexShader)
            {
                defines = vertexDefines;
                sources = vertexSources;
            }
            else
            {
                defines = fragmentDefines;
                sources = fragmentSources;
                toolFragmentSource = fragmentToolsSource;
            }
            
            var sbCode = new StringBuilder("#version 120\n");
            foreach (var def in defines) 
                sbCode.Append("#define " + def.Replace('.', '_') + "\n");
            sbCode.Append(toolFragmentSource);
            foreach (var shaderSource in sources)
            {
                sbCode.Append("\n");
                sbCode.Append(shaderSource);
            }

            return sbCode.ToString();
        }

        /// <summary>
        /// A missing resource gives a null stream, so the result is only a newline and no error is
        /// raised here.
        /// </summary>
        private static string GetSourceCode(Assembly assembly, string glslPath, string filename)
        {
            var sb = new StringBuilder("");
            using (var stream = assembly.GetManifestResourceStream(glslPath + filename))
            {
                if (stream != null)
                    using (var reader = new StreamReader(stream))
                        sb.Append(reader.ReadToEnd());
            }
            sb.Append("\n");
            return sb.ToString();
        }

        /// <summary>
        /// When the link status is zero, deletes the program and throws with the current glGetError
        /// code.
        /// </summary>
        private static void Link(int id)
        {
            GL.LinkProgram(id);
            GL.GetProgram(id, GetProgramParameterName.LinkStatus, out var status);
            if (0 == status)
            {
                var error = GL.GetError();
                GL.DeleteProgram(id);
                throw new ApplicationException("Error linking shader programm (program id= " + id +
                                               " with error: " + error + ")");
            }
        }
    }
}
