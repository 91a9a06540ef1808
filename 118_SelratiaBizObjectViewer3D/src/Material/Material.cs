/*
 * Groups seven material properties into one material and registers each of them in the shared
 * Properties collection. Init hands the engine to the base class and to every property. The Toggle
 * and Set methods forward to single properties. BeforeRenderCommands and AfterRenderCommands walk
 * Properties and call only those properties whose shader name the given shader defines. ToDataSet
 * and FromDataSet move each property's parameter array through one table row. ShaderChange records
 * which fragment shaders should be added or removed and raises ShaderChanged for code that reads
 * those lists.
 */
using System.Collections.Generic;
using Selratia.Biz.ObjectViewer3D.Data;
using Selratia.Biz.ObjectViewer3D.Tools;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Material;

public class Material : MaterialBase
{
    /// <summary>
    /// These fields refer to the same objects that the constructor puts into Properties.
    /// </summary>
    public RgbColor RgbColor;
    public Transparency Transparency;
    public BumpMap BumpMap;
    public EnvironmentMap EnvironmentMap;
    public BRDF.SpectralBRDFBase BrdfBase;
    public MetallicFlakes MetallicFlakes;
    public Noise Noise;

    public Material()
    {
        // The order of these Add calls is the order in which the render loops call the properties:
        // color, environment map, bump map, BRDF, flakes, noise, then transparency.
        Properties.Add(RgbColor = new RgbColor());
        Properties.Add(EnvironmentMap = new EnvironmentMap());
        Properties.Add(BumpMap = new BumpMap());

        // Each default spectrum value is the matching TestBase.std5 entry divided by 100, so an
        // entry of 45 becomes 0.45.
        double[] defaultSpec = new double[TestBase.std5.Length];
        for (int i = 0; i < defaultSpec.Length; i++)
            defaultSpec[i] = TestBase.std5[i] / 100;

        Properties.Add(BrdfBase = new BRDF.DurikovicBRDF2(defaultSpec));
        Properties.Add(MetallicFlakes = new MetallicFlakes());
        Properties.Add(Noise = new Noise());
        Properties.Add(Transparency = new Transparency());
    }

    /// <summary>
    /// Declared with new rather than override, so a call through a MaterialBase reference runs only
    /// the base Init and does not pass the engine to the properties.
    /// </summary>
    public new void Init(Core.IEngineForObject engine3D)
    {
        base.Init(engine3D);

        RgbColor.Init(engine3D);
        Transparency.Init(engine3D);
        BumpMap.Init(engine3D);
        EnvironmentMap.Init(engine3D);
        BrdfBase.Init(engine3D);
        MetallicFlakes.Init(engine3D);
        Noise.Init(engine3D);
    }

    /// <summary>
    /// The lists only grow here and the flag is only set; nothing in this class clears them.
    /// </summary>
    public bool ShaderChanged = false;
    public List<string> AddedFragmentShaders = new List<string>();
    public List<string> RemovedFragmentShaders = new List<string>();

    /// <summary>
    /// Toggles set Active only and do not call ShaderChange, so the added and removed shader lists
    /// are not updated by them.
    /// </summary>
    public void ToggleTransparency(bool active)
    {
        Transparency.Active = active;
    }

    public void ToggleEnvironmentMap(bool active)
    {
        EnvironmentMap.Active = active;
    }

    public void ToggleBumpMap(bool active)
    {
        BumpMap.Active = active;
    }

    public void ToggleRgbColor(bool active)
    {
        RgbColor.Active = active;
    }

    public void ToggleBrdf(bool active)
    {
        BrdfBase.Active = active;
    }

    public void ToggleMetallicFlakes(bool active)
    {
        MetallicFlakes.Active = active;
    }

    public void ToggleNoise(bool active)
    {
        Noise.Active = active;
    }

    public void SetEnvironmentMap(object[] data)
    {
        EnvironmentMap.SetParameters(data);
    }

    public void SetTransparency(object[] data)
    {
        Transparency.SetParameters(data);
    }

    public void SetBumpMap(object[] data)
    {
        BumpMap.SetParameters(data);
    }

    public void SetRgbColor(float r, float g, float b)
    {
        // Alpha is always set to 1.
        RgbColor.Color = new Color4(r, g, b, 1);
    }

    public void SetBrdf(object[] data)
    {
        BrdfBase.SetParameters(data);
    }

    public void SetBrdfSpectrum(double[] spectrum)
    {
        BrdfBase.SetSpectrum(spectrum);
    }

    public void SetMetallicFlakes(object[] data)
    {
        MetallicFlakes.SetParameters(data);
    }

    public void SetNoise(object[] data)
    {
        Noise.SetParameters(data);
    }

    /// <summary>
    /// A property is listed as added only if it is active and either does not use an FBO or the
    /// engine runs OpenGL 3 or later; an active FBO property on OpenGL 2.1 is listed as removed.
    /// The flag is assigned, not combined, so passing false overwrites an earlier true.
    /// </summary>
    protected void ShaderChange(MaterialProperty property, bool autoChange = true)
    {
        if (property.Active && (!property.UsesFBO || Engine3D.OpenGLVersion.Major >= 3))
        {
            AddedFragmentShaders.Add(property.ShaderName);
        }
        else
        {
            RemovedFragmentShaders.Add(property.ShaderName);
        }
        ShaderChanged = autoChange;
    }

    /// <summary>
    /// Records every property with autoChange false and then sets the flag once at the end.
    /// </summary>
    protected void ShaderChange(IEnumerable<MaterialProperty> properties)
    {
        foreach (MaterialProperty materialProperty in properties)
        {
            ShaderChange(materialProperty, false);
        }

        ShaderChanged = true;
    }

    public void BeforeRenderCommands(GlslShaderBase shader)
    {
        foreach (MaterialProperty property in Properties)
        {
            if (shader.IsDefined(property.ShaderName))
                property.BeforeRenderCommands(shader);
        }
    }

    public void AfterRenderCommands(GlslShaderBase shader)
    {
        foreach (MaterialProperty property in Properties)
        {
            if (shader.IsDefined(property.ShaderName))
                property.AfterRenderCommands(shader);
        }
    }

    /// <summary>
    /// Only Transparency takes part in resizing.
    /// </summary>
    public void Resize()
    {
        Transparency.Resize();
    }

    public MaterialParameterDS ToDataSet()
    {
        // Each table gets exactly one row, filled from the matching GetParameters array; RgbColor
        // has no table and is not written.
        MaterialParameterDS parametersDS = new MaterialParameterDS
        {
            Transparency =
            {
                Rows =
                {
                    Transparency.GetParameters()
                }
            },
            BRDF =
            {
                Rows =
                {
                    BrdfBase.GetParameters()
                }
            },
            Bumpmap =
            {
                Rows =
                {
                    BumpMap.GetParameters()
                }
            },
            EnvironmentMap =
            {
                Rows =
                {
                    EnvironmentMap.GetParameters()
                }
            },
            Noise =
            {
                Rows =
                {
                    Noise.GetParameters()
                }
            },
            MetallicFlakes =
            {
                Rows =
                {
                    MetallicFlakes.GetParameters()
                }
            }
        };
        return parametersDS;
    }

    /// <summary>
    /// Init must come before the setters so the properties have the engine. Row 0 of each table is
    /// read, so an empty table throws. A row of the wrong length is silently ignored by
    /// SetParameters. ShaderChange runs last so that the lists reflect the loaded Active flags.
    /// </summary>
    public static Material FromDataSet(MaterialParameterDS dataSet, Core.IEngineForObject engine)
    {
        Material material = new Material();
        material.Init(engine);
        material.Transparency.SetParameters(dataSet.Transparency.Rows[0].ItemArray);
        material.BrdfBase.SetParameters(dataSet.BRDF.Rows[0].ItemArray);
        material.BumpMap.SetParameters(dataSet.Bumpmap.Rows[0].ItemArray);
        material.EnvironmentMap.SetParameters(dataSet.EnvironmentMap.Rows[0].ItemArray);
        material.Noise.SetParameters(dataSet.Noise.Rows[0].ItemArray);
        material.MetallicFlakes.SetParameters(dataSet.MetallicFlakes.Rows[0].ItemArray);
        material.ShaderChange(material.Properties);
        return material;
    }
}
