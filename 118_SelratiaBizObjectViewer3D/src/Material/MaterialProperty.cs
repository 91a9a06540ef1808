/*
 * Base class for a material effect that carries a display name and the name of the fragment shader
 * it needs. Subclasses override the before and after render hooks, which run around a draw with a
 * GlslShaderBase. They also override GetParameters and SetParameters to expose their settings as
 * an object array. Init has to store the engine before any hook that reads it runs.
 */
using Selratia.Biz.ObjectViewer3D.Core;
using Selratia.Biz.ObjectViewer3D.Tools;
using System.ComponentModel;

namespace Selratia.Biz.ObjectViewer3D.Material;

public abstract class MaterialProperty : INotifyPropertyChanged
{
    private bool active;
    protected IEngineForObject engine;
    /// <summary>
    /// Filled only through AddExtension. The field is readonly, so the list object is fixed while
    /// its contents can grow.
    /// </summary>
    public readonly List<OpenGLExtensionRequest> Extensions;

    /// <summary>
    /// Una descrizione della istanza della classe corrente.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Il nome dello shader da caricare per l'effetto.
    /// </summary>
    public string ShaderName { get; private set; }

    /// <summary>
    /// Setting raises PropertyChanged every time, even when the value does not change, because no
    /// comparison is made.
    /// </summary>
    public bool Active
    {
        get { return active; }
        set
        {
            active = value;
            OnPropertyChanged("active");
        }
    }

    /// <summary>
    /// False unless a subclass sets it. MetallicFlakes turns it on in its constructor.
    /// </summary>
    public bool UsesFBO { get; set; }

    protected MaterialProperty(string name, string shaderName)
    {
        Name = name;
        ShaderName = shaderName;
        UsesFBO = false;
        Extensions = new List<OpenGLExtensionRequest>();
    }

    protected OpenGLExtensionRequest AddExtension(string ext)
    {
        OpenGLExtensionRequest req = new OpenGLExtensionRequest(ext);
        Extensions.Add(req);
        return req;
    }

    public virtual void BeforeRenderCommands(GlslShaderBase shader)
    {
    }

    public virtual void AfterRenderCommands(GlslShaderBase shader)
    {
    }

    /// <summary>
    /// The base returns an empty array. Subclasses return their settings in the fixed order that
    /// their own SetParameters reads back.
    /// </summary>
    public virtual object[] GetParameters()
    {
        return new object[0];
    }

    public virtual void SetParameters(object[] data)
    {
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Copying the delegate to a local first means a handler removed between the null check and the
    /// call cannot cause a null invocation.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Must run before MetallicFlakes reads engine in BeforeRenderCommands, AfterRenderCommands or
    /// SetParameters.
    /// </summary>
    public void Init(IEngineForObject engineObj)
    {
        engine = engineObj;
    }
}
