/*
 * Builds an OpenGL program from shader sources embedded as resources. The constructor creates the
 * program, files its name in the static ProgName map by id, compiles and attaches each non-empty
 * shader stage, and then links. It needs a current GL context. Each compile, read or link failure
 * throws ApplicationException. Subclasses register attributes and uniforms through AddAttribute
 * and AddUniform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using OpenTK.Graphics.OpenGL;
using log4net;
using Console = System.Console;

namespace Selratia.Mosaic.GLSL
{
  public class GLSLShaderBase
  {
    private static ILog log;

    public IDictionary<GLSLAttribute, int> Attributes { get; } = new Dictionary<GLSLAttribute, int>();

    public IDictionary<GLSLUniform, int> Uniforms { get { return uniformDictionary; } }

    public int ProgId { get; }

    private readonly IDictionary<GLSLUniform, int> uniformDictionary = new Dictionary<GLSLUniform, int>();

    protected GLSLShaderBase Shader;

    public GLSLShaderBase(string vertexShaderFile, string fragmentShaderFile)
    {
      log = LogManager.GetLogger(typeof(GLSLShaderBase));

      ProgId = GL.CreateProgram();

      // GL can hand out an id again after a program was deleted, so any old entry is removed
      // first; otherwise Add would throw on the duplicate key.
      if (GLSLShaderBase.ProgName.ContainsKey(ProgId))
        GLSLShaderBase.ProgName.Remove(ProgId);
      // The name is the vertex file name up to its first '.', for example "lab.vert" gives "lab".
      // The name is taken even when that file name is empty.
      GLSLShaderBase.ProgName.Add(ProgId, vertexShaderFile.Split('.')[0]);

      if (vertexShaderFile != "")
        Compile(ProgId, ShaderType.VertexShader, vertexShaderFile);
      if (fragmentShaderFile != "")
        Compile(ProgId, ShaderType.FragmentShader, fragmentShaderFile);

      Link(ProgId);
    }

    /// <summary>
    /// Returns the name of the program for a given id
    /// </summary>
    /// <param name="id">id of the program</param>
    /// <returns>name as string</returns>
    public static String GetProgramName(int id)
    {
      // Throws KeyNotFoundException for an id that was never registered.
      return ProgName[id];
    }

    protected void AddAttribute(GLSLAttribute attrib)
    {
      Attributes.Add(attrib, attrib.Id);
    }

    protected void AddUniform(GLSLUniform uniform)
    {
      Uniforms.Add(uniform, uniform.Id);
    }

    private static void Compile(int id, ShaderType type, string shaderFile)
    {
      int shader = GL.CreateShader(type);

      // GL.CreateShader returns 0 when it fails.
      if (shader == 0)
      {
        log.Error("shader could not be created");
        throw new ApplicationException("shader could not be created");
      }
      string sourceCode = GetShaderSourceCode(shaderFile);

      GL.ShaderSource(shader, sourceCode);
      GL.CompileShader(shader);

      int status;
      GL.GetShader(shader, ShaderParameter.CompileStatus, out status);

      // A compile status of 1 (GL_TRUE) means success. On failure the shader is deleted before the
      // throw.
      if (status != 1)
      {
        string message;
        GL.GetShaderInfoLog(shader, out message);

        GL.DeleteShader(shader);
        log.Error("Error while compiling " + shaderFile + "\\n\\n" + message);
        throw new ApplicationException("Error while compiling " + shaderFile + "\n\n" + message);
      }
      GL.AttachShader(id, shader);
    }

    private static string GetShaderSourceCode(string sourceFile)
    {
      string shaderCode;

      try
      {
        // The resource name is the namespace prefix plus the file name, for example "sphere.vert"
        // becomes "Selratia.Mosaic.GLSL.sphere.vert".
        Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Selratia.Mosaic.GLSL." + sourceFile);
        if (stream != null)
        {
          using (StreamReader sr = new StreamReader(stream))
          {
            shaderCode = sr.ReadToEnd();
          }
        }
        else
          throw new ApplicationException("Shader file could not be read: " + sourceFile);
      }
      catch (Exception e)
      {
        // Any failure, a missing resource included, is printed in red and thrown again as a new
        // ApplicationException with the same message.
        Console.ForegroundColor = ConsoleColor.Red;
        Console.WriteLine(e.Message);
        Console.ResetColor();
        throw new ApplicationException(e.Message);
      }
      return shaderCode;
    }

    private static void Link(int id)
    {
      GL.LinkProgram(id);

      int status;
      GL.GetProgram(id, GetProgramParameterName.LinkStatus, out status);

      // On link failure the program is deleted before throwing.
      if (status == 0)
      {
        GL.DeleteProgram(id);
        throw new ApplicationException("Error linking shader programm (program id=" + id + ")");
      }
    }

    /// <summary>
    /// Static, so every instance shares the id-to-name map.
    /// </summary>
    public static Dictionary<int, string> ProgName = new Dictionary<int, string>();
  }
}
