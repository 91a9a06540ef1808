/*
 * Base class for render objects: it links an object to a material, manages shader and buffer
 * creation, holds child objects and recovers step by step when a render pass throws. Events from
 * material properties queue fragment shader names into add and remove lists and set
 * recompileShader, and the next RenderPass applies those lists to the shader before drawing. Init
 * must run before rendering, because it hands the engine and context to this object, its children
 * and its material properties. Render tries this object's pass and then always recurses into its
 * children. On an exception, RecoveryProcedure escalates from Fine to BufferRecreated,
 * ExtensionsDisabled and Fatal, retrying the pass after each step and reporting the object to the
 * engine once it reaches Fatal.
 */
using Selratia.Biz.ObjectViewer3D.Core;
using Selratia.Biz.ObjectViewer3D.Material;
using log4net;
using System.Collections.Specialized;
using System.ComponentModel;
using Selratia.Biz.ObjectViewer3D.Tools;
using Selratia.Framework.Collections;


namespace Selratia.Biz.ObjectViewer3D.Objects;

public abstract class Object3D
{
    private MaterialBase? material;
    /// <summary>
    /// When false, the next RenderPass calls CreateBuffer or CreateShader before drawing.
    /// </summary>
    protected bool BufferLoaded = false;
    protected bool ShaderLoaded = false;
    private bool initialised = false;
    /// <summary>
    /// Records how far recovery has escalated; at Fatal, Render skips this object's own pass but
    /// still renders its children.
    /// </summary>
    protected RenderRecoveryState RecoveryState = RenderRecoveryState.Fine;
    protected IEngineForObject Engine3D;
    protected IEngineContextForObjetct EngineContext;
    protected GlslShaderBase Shader = null!;

    /// <summary>
    /// Pending fragment shader names; toggling a property moves its name from one list to the other
    /// so that only the latest state is applied.
    /// </summary>
    private readonly List<string> fragmetShaderToAdd = [];
    private readonly List<string> fragmetShaderToRemove = [];

    /// <summary>
    /// Setting a new material detaches the old handlers and queues removal of the old material's
    /// active shaders, then attaches the new material through InitMaterial.
    /// </summary>
    public MaterialBase? Material
    {
        get => material;
        set
        {
            if (material != null)
            {
                material.Properties.CollectionChanged -= MaterialPropertiesChanged;
                foreach (MaterialProperty materialProperty in material.Properties)
                {
                    materialProperty.PropertyChanged -= MaterialPropertyChanged;
                    // Pending entries for this name are dropped first, so an add still waiting in
                    // the queue is not applied after the material has gone.
                    fragmetShaderToAdd.RemoveAll(n => n == materialProperty.ShaderName);
                    fragmetShaderToRemove.RemoveAll(n => n == materialProperty.ShaderName);
                    if (materialProperty.Active)
                    {
                        fragmetShaderToRemove.Add(materialProperty.ShaderName);
                        recompileShader = true;
                    }
                }
            }

            // Setting null leaves no handlers attached, and the material loops in PreRender,
            // PostRender and GetExtensions then do nothing.
            material = value;
            if (material != null)
            {
                InitMaterial();
            }
        }
    }

    protected List<Object3D> ChildObjects = [];


    /// <summary>
    /// The field is set directly, so InitMaterial runs once here and handlers are attached and
    /// names queued once.
    /// </summary>
    protected Object3D(MaterialBase material)
    {
        Engine3D = null!;
        EngineContext = null!;
        this.material = material;
        InitMaterial();
    }

    protected Object3D()
    {
        Engine3D = null!;
        EngineContext = null!;
        material = null;
    }

    private void InitMaterial()
    {
        // Active properties queue an add and inactive ones queue a removal; recompileShader is set
        // only if the material has at least one property.
        Material!.Properties.CollectionChanged += MaterialPropertiesChanged;
        foreach (MaterialProperty materialProperty in Material.Properties)
        {
            materialProperty.PropertyChanged += MaterialPropertyChanged;

            if (materialProperty.Active)
            {
                fragmetShaderToRemove.RemoveAll(n => n == materialProperty.ShaderName);
                fragmetShaderToAdd.Add(materialProperty.ShaderName);
            }
            else
            {
                fragmetShaderToRemove.Add(materialProperty.ShaderName);
            }

            recompileShader = true;
        }

        // Engine3D is null until Init, so properties of a material given at construction are
        // initialised in Init instead.
        if (Engine3D != null)
        {
            foreach (MaterialProperty materialProperty in material!.Properties)
            {
                materialProperty.Init(Engine3D);
            }
            Engine3D.Invalidate();
        }
        
    }

    /// <summary>
    /// Only changes whose sender is an ObservableCollectionSafe are handled; added items are hooked
    /// and initialised, removed items are unhooked, and only active items change the shader queues.
    /// </summary>
    private void MaterialPropertiesChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (sender is ObservableCollectionSafe<MaterialProperty>)
        {
            if (e.NewItems != null)
            {
                foreach (MaterialProperty property in e.NewItems)
                {
                    property.PropertyChanged += MaterialPropertyChanged;
                    property.Init(Engine3D);
                    if (property.Active)
                    {
                        fragmetShaderToAdd.Add(property.ShaderName);
                        recompileShader = true;
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (MaterialProperty property in e.OldItems)
                {
                    property.PropertyChanged -= MaterialPropertyChanged;
                    if (property.Active)
                    {
                        fragmetShaderToRemove.Add(property.ShaderName);
                        recompileShader = true;
                    }
                }
            }
        }
    }

    private void MaterialPropertyChanged(object? sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        if (sender is MaterialProperty mp)
        {
            // Only a change named "active" is handled. Example: deactivating a property drops its
            // name from the add queue, queues it for removal and requests a redraw.
            if (propertyChangedEventArgs.PropertyName == "active")
            {
                if (mp.Active)
                {
                    fragmetShaderToRemove.RemoveAll(n => n == mp.ShaderName);
                    fragmetShaderToAdd.Add(mp.ShaderName);
                }
                else
                {
                    fragmetShaderToAdd.RemoveAll(n => n == mp.ShaderName);
                    fragmetShaderToRemove.Add(mp.ShaderName);
                }

                recompileShader = true;
                Engine3D?.Invalidate();
            }
        }
    }

    /// <summary>
    /// The values are consecutive, so RecoveryProcedure moves to the next stage with RecoveryState
    /// += 1.
    /// </summary>
    public enum RenderRecoveryState
    {
        Fine = 0,
        BufferRecreated = 1,
        ExtensionsDisabled = 2,
        Fatal = 3
    }

    /// <summary>
    /// Sets the flag that RecoveryProcedure checks, and passes the engine down to every child
    /// recursively.
    /// </summary>
    public void Init(IEngineForObject engine, IEngineContextForObjetct engineContext)
    {
        this.Engine3D = engine;
        this.EngineContext = engineContext;
        initialised = true;

        foreach (var obj3D in ChildObjects)
        {
            obj3D.Init(engine, engineContext);
        }

        if (material != null)
        {
            foreach (MaterialProperty materialProperty in Material!.Properties)
            {
                materialProperty.Init(Engine3D);
            }
        }
    }

    /// <summary>
    /// Collects extension requests from this material and, recursively, from all descendants;
    /// duplicates are kept.
    /// </summary>
    public List<OpenGLExtensionRequest> GetExtensions()
    {
        List<OpenGLExtensionRequest> extensions = new List<OpenGLExtensionRequest>();

        if (this.Material != null)
        {
            foreach (MaterialProperty materialProperty in Material!.Properties)
            {
                extensions.AddRange(materialProperty.Extensions);
            }
        }

        foreach (Object3D child in ChildObjects)
        {
            extensions.AddRange(child.GetExtensions());
        }

        return extensions;
    }

    /// <summary>
    /// Returns the direct children followed by each child's own direct children, without recursing
    /// further.
    /// </summary>
    public List<Object3D> GetAllChildObjects()
    {
        var allChildren = new List<Object3D>();
        foreach (var child in ChildObjects)
        {
            allChildren.Add(child);
            allChildren.AddRange(child.ChildObjects);
        }

        return allChildren;
    }

    public void Render()
    {
        if (RecoveryState != RenderRecoveryState.Fatal)
        {
            try
            {
                RenderPass();
            }
            catch (Exception ex)
            {
                // RenderPass set the reentrancy flag before it threw; without this reset, every
                // later pass would return at once.
                rendering = false;
                EngineCoreHelper.Logger.Error("Exception while rendering. Will run recovery procedure. Exception: " + ex);
                RecoveryProcedure();
            }
        }

        foreach (Object3D child3D in ChildObjects)
        {
            child3D.Render();
        }
    }

    /// <summary>
    /// Trace: a first failure at Fine deletes the buffer, moves to BufferRecreated and retries. If
    /// the retry throws, the recursive call disables all extensions, moves to ExtensionsDisabled
    /// and retries again. A third failure logs and ends at Fatal.
    /// </summary>
    private void RecoveryProcedure()
    {
        // An object that was never initialised goes straight to Fatal; the switch has no Fatal
        // case, and the increment below is clamped back to Fatal.
        if (!initialised)
        {
            EngineCoreHelper.Logger.Error("Recovery: Object was not initialized!");
            RecoveryState = RenderRecoveryState.Fatal;
        }

        switch (RecoveryState)
        {
            case RenderRecoveryState.Fine:
                EngineCoreHelper.Logger.Error("Recovery: Render pass failed with " + GetType() + ". I will recreate the buffer.");
                DeleteBuffer();
                BufferLoaded = false;
                break;
            case RenderRecoveryState.BufferRecreated:
                EngineCoreHelper.Logger.Error("Recovery: Render pass failed with " + GetType() + ". I will disable all extensions.");

                if (material != null)
                {
                    foreach (MaterialProperty materialProperty in Material!.Properties)
                    {
                        foreach (OpenGLExtension openGlExtension in materialProperty.Extensions)
                        {
                            openGlExtension.Supported = false;
                        }
                    }
                }

                break;
            case RenderRecoveryState.ExtensionsDisabled:
                EngineCoreHelper.Logger.Error("Recovery: Render completly failed with " + GetType() + ". I give up!");
                break;
        }

        RecoveryState += 1;

        if (RecoveryState >= RenderRecoveryState.Fatal)
        {
            RecoveryState = RenderRecoveryState.Fatal;
            Engine3D?.ReportFatalObject(this);
        }
        else
        {
            try
            {
                RenderPass();
                switch (RecoveryState)
                {
                    case RenderRecoveryState.BufferRecreated:
                        EngineCoreHelper.Logger.Info("Render pass with " + GetType() + " successful. I did recreate the buffer.");
                        break;
                    case RenderRecoveryState.ExtensionsDisabled:
                        EngineCoreHelper.Logger.Error("Something is wrong with" + GetType() + ". After disabling rendering works.");
                        break;
                }

                // After a successful retry the state returns to Fine, so a later failure starts
                // again with recreating the buffer.
                RecoveryState = RenderRecoveryState.Fine;
            }
            catch (Exception)
            {
                rendering = false;
                RecoveryProcedure();
            }
        }
    }

    private bool rendering = false;
    private bool recompileShader = false;

    /// <summary>
    /// The order is fixed: shader, then buffer, because CreateBuffer can read attribute locations
    /// from Shader; then the queued recompilation; then drawing. The rendering flag stops nested
    /// calls.
    /// </summary>
    private void RenderPass()
    {
        if (rendering)
        {
            return;
        }

        rendering = true;

        if (!ShaderLoaded)
        {
            try
            {
                ShaderLoaded = CreateShader();
            }
            catch (Exception ex)
            {
                // Creation failures set Fatal and return normally instead of throwing, so Render's
                // catch and the staged recovery are bypassed.
                EngineCoreHelper.Logger.Error("Exception while creating shader with " + GetType() + ". Setting RecoveryState to Fatal! Exception message: " + ex.Message);
                RecoveryState = RenderRecoveryState.Fatal;
                rendering = false;
                return;
            }

            if (!ShaderLoaded)
            {
                EngineCoreHelper.Logger.Error("'shaderLoaded' was false after calling  CreateShader(). Setting RecoveryState to Fatal.");
                RecoveryState = RenderRecoveryState.Fatal;
                rendering = false;
                return;
            }
        }

        if (!BufferLoaded)
        {
            try
            {
                BufferLoaded = CreateBuffer();
            }
            catch (Exception ex)
            {
                EngineCoreHelper.Logger.Error("Exception while creating buffer with " + GetType() + ". Setting RecoveryState to Fatal! Exception message: " + ex.Message);
                RecoveryState = RenderRecoveryState.Fatal;
                rendering = false;
                return;
            }

            if (!BufferLoaded)
            {
                EngineCoreHelper.Logger.Error("'bufferLoaded' was false after calling  CreateBuffer(). Setting RecoveryState to Fatal!");
                RecoveryState = RenderRecoveryState.Fatal;
                rendering = false;
                return;
            }
        }

        // The flag is cleared before the lists are applied, and additions are applied before
        // removals; each list is emptied after use.
        if (recompileShader)
        {
            try
            {
                recompileShader = false;
                foreach (string shaderToAdd in fragmetShaderToAdd)
                {
                    Shader.AddFragmentShader(shaderToAdd);
                }

                fragmetShaderToAdd.Clear();

                foreach (string shaderToRemove in fragmetShaderToRemove)
                {
                    Shader.RemoveFragmentShader(shaderToRemove);
                }

                fragmetShaderToRemove.Clear();
            }
            catch (Exception ex)
            {
                EngineCoreHelper.Logger.Error("Shader recompilation failed with " + this.GetType() + ". Setting RecoveryState to Fatal! Exception: " + ex);
                RecoveryState = RenderRecoveryState.Fatal;
                rendering = false;
                recompileShader = false;
                ShaderLoaded = false;
                Engine3D.ReportFatalObject(this);
                return;
            }
        }

        // Exceptions from these three calls are not caught here; they reach Render or
        // RecoveryProcedure and start or continue recovery.
        PreRender();
        RenderToFramebuffer();
        PostRender();

        rendering = false;
    }

    /// <summary>
    /// The defaults return false, so a subclass that does not override these methods ends at Fatal
    /// on its first pass.
    /// </summary>
    protected virtual bool CreateBuffer()
    {
        return false;
    }

    protected virtual void DeleteBuffer()
    {
    }

    protected virtual bool CreateShader()
    {
        return false;
    }

    protected virtual void DeleteShader()
    {
    }

    /// <summary>
    /// Shader commands start before the subclass sets its uniforms and bindings; then only the
    /// material properties whose shader name the shader defines add their commands.
    /// </summary>
    protected void PreRender()
    {
        Shader.StartRenderCommands();
        PrepareRender();
        //Render material properties
        if (material != null)
        {
            foreach (MaterialProperty materialProperty in Material!.Properties)
            {
                if (Shader.IsDefined(materialProperty.ShaderName))
                {
                    materialProperty.BeforeRenderCommands(Shader);
                }
            }
        }
    }

    /// <summary>
    /// Subclass hooks that PreRender, RenderPass and PostRender call in that order during each
    /// pass.
    /// </summary>
    protected virtual void PrepareRender()
    {
    }

    protected virtual void RenderToFramebuffer()
    {
    }

    protected virtual void FinishRender()
    {
    }

    /// <summary>
    /// FinishRender and EndRenderCommands run on every pass, with or without a material.
    /// </summary>
    protected virtual void PostRender()
    {
        if (material != null)
        {
            foreach (MaterialProperty materialProperty in Material!.Properties)
            {
                if (Shader.IsDefined(materialProperty.ShaderName))
                {
                    materialProperty.AfterRenderCommands(Shader);
                }
            }
        }

        FinishRender();
        Shader.EndRenderCommands();
    }
}
