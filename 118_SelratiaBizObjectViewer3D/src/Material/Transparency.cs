using OpenTK.Graphics.OpenGL;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Biz.ObjectViewer3D.Material;

/// <summary>
/// Provides transparency handling for rendering objects by managing framebuffer resources and applying transparency
/// properties during shader passes.
/// </summary>
/// <remarks>Transparency enables objects to be rendered with varying alpha values, allowing for effects such as
/// light scattering, refraction, and Beer-Lambert absorption. This class manages the creation and resizing of
/// framebuffers, as well as the application of transparency parameters in shaders. Proper synchronization of
/// framebuffer size and OpenGL context is required when multiple instances or threads use OpenGL resources. Exceptions
/// may occur if the class is used before the providing framework is initialized, or if GPU resources cannot be
/// allocated.</remarks>
public class Transparency : MaterialProperty
{
    #region private fields
    /// <summary>
    /// fbo1 renders the pass that culls front faces, keeping back-face depth in depthTex1 and
    /// normals in colorTex1; fbo2 renders the pass that culls back faces, keeping front-face depth
    /// in depthTex2.
    /// </summary>
    private int fbo1, fbo2; // Framebuffer object
    private int depthTex1, depthTex2; // Depth texture, holds Z-value for each pixel on screen
    private int colorTex1; // holds the front face normals for each pixel on screen
    /// <summary>
    /// Stays false until the first preparation pass builds the buffers, and Resize sets it false
    /// again so they are rebuilt at the new viewport size.
    /// </summary>
    private bool bufferLoaded = false;
    private int screenWidth;
    private int screenHeight;
    #endregion
    #region public fields
    /// <summary>
    /// The level of opacity---1.0 being fully opaque.
    /// </summary>
    public double Alpha { get; set; } = 1.0;
    /// <summary>
    /// Index of refraction.
    /// </summary>
    public double IndexOfRefraction { get; set; } = 1.0;
    /// <summary>
    /// Enable Beer-Lambert falloff calculation.
    /// </summary>
    public bool BeerLambert { get; set; } = false;
    /// <summary>
    /// Adds bidirectional scattering.
    /// </summary>
    public double Scatter { get; set; } = 0;
    /// <summary>
    /// Address of testure buffer filled with the background texture prior to rendering.
    /// </summary>
    public int CubeMapLocation;
    #endregion

    /// <summary>
    /// Initializes a new instance of the Transparency class with the specified activation state, alpha value, and
    /// scatter level.
    /// </summary>
    /// <param name="active">A value indicating whether transparency is initially enabled. Set to <see langword="true"/> to enable transparency;
    /// otherwise, <see langword="false"/>.
    /// </param>
    /// <param name="alpha">The initial alpha value for transparency, ranging from 0.0 (fully transparent) to 1.0 (fully opaque).</param>
    /// <param name="scatter">The initial scatter value applied to transparent objects, controlling the amount of light scattering.</param>
    public Transparency(bool active = false, float alpha = 0.5f, double scatter = 0) : base("Transparency", "Transparency.frag")
    {
        Active = active;
        Alpha = alpha;
        Scatter = scatter;
        // Tells the renderer that this property needs its own framebuffers and a preparation pass
        // before the visible draw.
        UsesFBO = true;
    }


    [ExcludeFromCodeCoverage]
    private void CreateBuffer()
    {
        // Below OpenGL 3 no framebuffers are made, and the flag is still set so that creation is
        // not tried again on every frame.
        if (engine.OpenGLVersion.Major < 3)
        {
            bufferLoaded = true;
            return;
        }

        int[] viewportData = new int[4];
        GL.GetInteger(GetPName.Viewport, viewportData);
        // The size comes from the current viewport, clamped to at least 1 so that a minimized or
        // zero-sized window still gives valid texture dimensions.
        screenWidth = Math.Max(viewportData[2], 1);
        screenHeight = Math.Max(viewportData[3], 1);

        // color buffer will remain bound at this point

        // Generate our frame buffer
        // Release the buffers of any earlier build; GL ignores names that are zero.
        GL.DeleteFramebuffer(fbo1);
        GL.DeleteFramebuffer(fbo2);
        GL.DeleteTexture(depthTex1);
        GL.DeleteTexture(depthTex2);
        GL.DeleteTexture(colorTex1);
        GL.GenFramebuffers(1, out fbo1);

        // Generate our depth texture...
        GL.GenTextures(1, out depthTex1);

        // Generate our color texture...
        GL.GenTextures(1, out colorTex1);


        // set up depth texture
        GL.ActiveTexture(TextureUnit.Texture7);
        // The texture kind must match here, in the attachments and in the later binds, since every
        // branch tests the same condition.
        if (engine.UseMultisampling && engine.OpenGLVersion >= new Version(3, 1))
        {
            GL.BindTexture(TextureTarget.Texture2DMultisample, depthTex1);            
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.TexImage2DMultisample(TextureTargetMultisample.Texture2DMultisample, engine.MultisampleMaxSamples, PixelInternalFormat.DepthComponent32f, screenWidth, screenHeight, true);
        }
        else
        {
            GL.BindTexture(TextureTarget.Texture2D, depthTex1);            
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.DepthComponent32f, screenWidth, screenHeight, 0, PixelFormat.DepthComponent, PixelType.Float, IntPtr.Zero);
        }
        GL.BindTexture(TextureTarget.Texture2D, 0);

        // set up color texture
        GL.ActiveTexture(TextureUnit.Texture9);            
        if (engine.UseMultisampling && engine.OpenGLVersion >= new Version(3, 1))
        {
            GL.BindTexture(TextureTarget.Texture2DMultisample, colorTex1);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.LinearMipmapLinear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.TexImage2DMultisample(TextureTargetMultisample.Texture2DMultisample, engine.MultisampleMaxSamples, PixelInternalFormat.Rgb, screenWidth, screenHeight, true );
        }
        else
        {
            GL.BindTexture(TextureTarget.Texture2D, colorTex1);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.LinearMipmapLinear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgb, screenWidth, screenHeight, 0, PixelFormat.Rgb, PixelType.UnsignedInt, IntPtr.Zero);
        }
        // The min filter asks for mipmaps, so a full mip chain must exist before the texture can
        // be sampled; the preparation pass rebuilds it after every render.
        GL.GenerateMipmap(GenerateMipmapTarget.Texture2D);
        GL.BindTexture(TextureTarget.Texture2D, 0);

        // get current framebuffer number
        GL.GetInteger(GetPName.FramebufferBinding, out int currentFBO);

        // connect the texture to FBO
        GL.BindFramebuffer(FramebufferTarget.Framebuffer, fbo1);
        if (engine.UseMultisampling && engine.OpenGLVersion >= new Version(3, 1))
        {
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, TextureTarget.Texture2DMultisample, depthTex1, 0);
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.ColorAttachment0, TextureTarget.Texture2DMultisample, colorTex1, 0);
        }
        else
        {
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, TextureTarget.Texture2D, depthTex1, 0);
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.ColorAttachment0, TextureTarget.Texture2D, colorTex1, 0);
        }
        GL.DrawBuffer(DrawBufferMode.ColorAttachment0);
        GL.ReadBuffer(ReadBufferMode.ColorAttachment0);

        // check that everything worked
        FramebufferErrorCode status = GL.CheckFramebufferStatus(FramebufferTarget.Framebuffer);
        // An incomplete framebuffer throws with the status name. bufferLoaded stays false in that
        // case, so the next preparation pass tries again.
        if ( status != FramebufferErrorCode.FramebufferComplete)
        {
            throw new ApplicationException(status.ToString());
        }
        // set original framebuffer
        GL.BindFramebuffer(FramebufferTarget.Framebuffer, currentFBO);


        // Generate our framebuffer also for backface depth info
        GL.GenFramebuffers(1, out fbo2);

        // Generate our depth texture for backface depth info
        GL.GenTextures(1, out depthTex2);

        // set up depth texture
        GL.ActiveTexture(TextureUnit.Texture8);
        if (engine.UseMultisampling && engine.OpenGLVersion >= new Version(3, 1))
        {
            GL.BindTexture(TextureTarget.Texture2DMultisample, depthTex2);            
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.TexImage2DMultisample(TextureTargetMultisample.Texture2DMultisample, engine.MultisampleMaxSamples, PixelInternalFormat.DepthComponent32f, screenWidth, screenHeight, true);
        }
        else
        {
            GL.BindTexture(TextureTarget.Texture2D, depthTex2);            
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.DepthComponent32f, screenWidth, screenHeight, 0, PixelFormat.DepthComponent, PixelType.Float, IntPtr.Zero);
        }
        GL.BindTexture(TextureTarget.Texture2D, 0);

        // connect the depth texture to the second FBO
        GL.BindFramebuffer(FramebufferTarget.Framebuffer, fbo2);

        // we only need depth information when rendering the backfaces, so set these to “NONE”
        GL.DrawBuffer(DrawBufferMode.None);
        // A framebuffer with no color attachment is only complete when its draw and read buffers
        // are None, so these calls must come before the status check.
        GL.ReadBuffer(ReadBufferMode.None);
        
        if (engine.UseMultisampling && engine.OpenGLVersion >= new Version(3, 1))
        {
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, TextureTarget.Texture2DMultisample, depthTex2, 0);
        }
        else
        {
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, TextureTarget.Texture2D, depthTex2, 0);
        }
        status = GL.CheckFramebufferStatus(FramebufferTarget.Framebuffer);
        if (status != FramebufferErrorCode.FramebufferComplete)
        {
            throw new ApplicationException(status.ToString());
        }
        
        // now bind back to the screen buffer...
        GL.BindFramebuffer(FramebufferTarget.Framebuffer, currentFBO);

    }

    /// <summary>
    /// Executes the preparation pass of the transparency rendering process, configuring shader uniforms, framebuffer
    /// objects, and OpenGL state to enable subsequent transparent rendering steps.
    /// </summary>
    /// <remarks>This method prepares the necessary resources for transparency rendering by creating or
    /// updating buffers, setting shader uniforms, and performing two-pass front and back face culling with texture
    /// samples. It also adjusts OpenGL state such as blending and face culling, then restores relevant state
    /// afterward. This method must be called before beginning transparent object rendering to ensure correct
    /// transparency effects.</remarks>
    /// <param name="shader">The GLSL shader program used to set transparency uniforms and render the preparation pass.</param>
    /// <param name="numberOfVertecies">The number of vertices to be rendered during the preparation pass. Must be a non-negative integer.</param>
    /// <param name="backgroundTextureAddress">The OpenGL texture address of the background texture to be used for transparency calculations. Must be a valid
    /// texture address.</param>
    [ExcludeFromCodeCoverage]
    public void PreparationPass(Tools.GlslShaderBase shader, int numberOfVertecies, int backgroundTextureAddress)
    {
        // Below OpenGL 3 the whole transparency setup is skipped, and neither pass nor any uniform
        // is sent.
        if (engine.OpenGLVersion.Major < 3)
        {
            bufferLoaded = true;
            return;
        }

        // create framebuffer object
        if (!bufferLoaded)
        {
            // Buffers are created lazily here because a current GL context and a valid viewport
            // are needed, and neither is certain when the constructor runs.
            CreateBuffer();
            bufferLoaded = true;
        }
            
        // set uniforms
        GL.Uniform1(shader.GetUniformLocation("u_transparency_preparationPass"), 1.0f);
        // The numbers 7, 9, 8 and 10 are texture units and must match the ActiveTexture units used
        // in CreateBuffer and BeforeRenderCommands.
        GL.Uniform1(shader.GetUniformLocation("u_transparency_frontCullTexture"), 7);
        GL.Uniform1(shader.GetUniformLocation("u_transparency_frontCullNormals"), 9);
        GL.Uniform1(shader.GetUniformLocation("u_transparency_backCullTexture"), 8);
        GL.ActiveTexture(TextureUnit.Texture10);
        GL.BindTexture(TextureTarget.Texture2D, backgroundTextureAddress);
        GL.Uniform1(shader.GetUniformLocation("u_transparency_backgroundTexture"), 10);

        // Uniforms set here apply only to the hidden passes; BeforeRenderCommands replaces them
        // with the material's real values before the visible draw.
        GL.Uniform1(shader.GetUniformLocation("u_transparency_beerLambert"), 0.0f);  // dont't use Beer-Lambert with depth texture
        GL.Uniform1(shader.GetUniformLocation("u_transparency_alpha"), 0.0f);  // opacity is 0 to clearly separate background, front and back textures
        GL.Uniform1(shader.GetUniformLocation("u_transparency_indexOfRefraction"), (float)IndexOfRefraction);
        GL.Uniform1(shader.GetUniformLocation("u_transparency_scatter"), (float)Scatter);

        // Blending is turned off so each pixel of the offscreen buffers holds exactly the nearest
        // surface and is not mixed with what was drawn before.
        GL.Disable(EnableCap.Blend);

        // The current framebuffer is saved so the visible pass can go back to it afterwards.
        GL.GetInteger(GetPName.FramebufferBinding, out int currentFBO);
        GL.BindFramebuffer(FramebufferTarget.Framebuffer, fbo1);

        // first pass - front culls
        GL.Enable(EnableCap.CullFace);
        // Culling front faces leaves only back faces, so fbo1 gets the depth and normals of the
        // far side of the object.
        GL.CullFace(TriangleFace.Front);
        GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
        GL.DrawArrays(PrimitiveType.Triangles, 0, numberOfVertecies);

        // second pass - back culls
        GL.BindFramebuffer(FramebufferTarget.Framebuffer, fbo2);
        // Culling back faces leaves only front faces, so fbo2 gets the depth of the near side.
        // Together the two depths give the thickness used for absorption.
        GL.CullFace(TriangleFace.Back);
        // Only a depth attachment exists here, so clearing the color bit has no effect on this
        // framebuffer.
        GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
        GL.DrawArrays(PrimitiveType.Triangles, 0, numberOfVertecies);
        GL.Disable(EnableCap.CullFace);

        GL.ActiveTexture(TextureUnit.Texture9);
        if (engine.UseMultisampling && engine.OpenGLVersion >= new Version(3, 1))
        {
            GL.BindTexture(TextureTarget.Texture2DMultisample, colorTex1);
        }
        else
        {
            GL.BindTexture(TextureTarget.Texture2D, colorTex1);
        }
        // The normals texture was just drawn into, so its mip levels are rebuilt to match level 0
        // before it is sampled.
        GL.GenerateMipmap(GenerateMipmapTarget.Texture2D);
        GL.BindTexture(TextureTarget.Texture2D, 0);

        GL.BindFramebuffer(FramebufferTarget.Framebuffer, currentFBO);

        // Sets the state and uniforms for the visible pass at once. The public parameterless
        // override does nothing, so this path is the only one that sets them.
        BeforeRenderCommands(shader, backgroundTextureAddress);
    }

    private void BeforeRenderCommands(Tools.GlslShaderBase shader, int backgroundTextureAddress)
    {
        if (engine.OpenGLVersion.Major < 3)
        {
            bufferLoaded = true;
            return;
        }

        // render front faces
        GL.Enable(EnableCap.CullFace);
        GL.CullFace(TriangleFace.Back);
        GL.Disable(EnableCap.Blend);

        // Beer-Lambert is off during the preparation pass but is turned on here for the visible
        // draw when the material asks for it.
        GL.Uniform1(shader.GetUniformLocation("u_transparency_beerLambert"), BeerLambert ? 1.0f : 0.0f);
        GL.Uniform1(shader.GetUniformLocation("u_transparency_alpha"), (float)Alpha);
        GL.Uniform1(shader.GetUniformLocation("u_transparency_indexOfRefraction"), (float)IndexOfRefraction);
        GL.Uniform1(shader.GetUniformLocation("u_transparency_scatter"), (float)Scatter);
        // Clearing the preparation flag switches the shader from writing depth and normals to the
        // shading path that samples the textures.
        GL.Uniform1(shader.GetUniformLocation("u_transparency_preparationPass"), 0.0f);

        GL.ActiveTexture(TextureUnit.Texture7);  // Front Depths
        if (engine.UseMultisampling && engine.OpenGLVersion >= new Version(3, 1))
        {
            GL.BindTexture(TextureTarget.Texture2DMultisample, depthTex1);
        }
        else
        {
            GL.BindTexture(TextureTarget.Texture2D, depthTex1);
        }
        GL.Uniform1(shader.GetUniformLocation("u_transparency_frontCullTexture"), 7);
        GL.ActiveTexture(TextureUnit.Texture9);  // Front Normals
        
        if (engine.UseMultisampling && engine.OpenGLVersion >= new Version(3, 1))
        {
            GL.BindTexture(TextureTarget.Texture2DMultisample, colorTex1);
        }
        else
        {
            GL.BindTexture(TextureTarget.Texture2D, colorTex1);
        }
        GL.Uniform1(shader.GetUniformLocation("u_transparency_frontCullNormals"), 9);

        GL.ActiveTexture(TextureUnit.Texture8);  // Back Depths
        
        if (engine.UseMultisampling && engine.OpenGLVersion >= new Version(3, 1))
        {
            GL.BindTexture(TextureTarget.Texture2DMultisample, depthTex2);
        }
        else
        {
            GL.BindTexture(TextureTarget.Texture2D, depthTex2);
        }

        GL.Uniform1(shader.GetUniformLocation("u_transparency_backCullTexture"), 8);

        GL.ActiveTexture(TextureUnit.Texture10);  // Background Texture
        GL.BindTexture(TextureTarget.Texture2D, backgroundTextureAddress);
        GL.Uniform1(shader.GetUniformLocation("u_transparency_backgroundTexture"), 10);
    }

    /// <inheritdoc cref="MaterialProperty.BeforeRenderCommands(Tools.GlslShaderBase)"/>
    [ExcludeFromCodeCoverage]
    public override void BeforeRenderCommands(Tools.GlslShaderBase shader)
    {
    }

    /// <inheritdoc cref="MaterialProperty.AfterRenderCommands(Tools.GlslShaderBase)"/>
    [ExcludeFromCodeCoverage]
    public override void AfterRenderCommands(Tools.GlslShaderBase shader)
    {
        if (engine.OpenGLVersion.Major < 3)
        {
            bufferLoaded = true;
            return;
        }

        // turn off textures
        GL.ActiveTexture(TextureUnit.Texture7);
        // Only the 2D binding is reset on each unit; the state is left so that later materials
        // start with blending and culling off.
        GL.BindTexture(TextureTarget.Texture2D, 0);
        GL.ActiveTexture(TextureUnit.Texture8);
        GL.BindTexture(TextureTarget.Texture2D, 0);
        GL.ActiveTexture(TextureUnit.Texture9);
        GL.BindTexture(TextureTarget.Texture2D, 0);
        GL.ActiveTexture(TextureUnit.Texture10);
        GL.BindTexture(TextureTarget.Texture2D, 0);
        GL.Disable(EnableCap.Blend);
        GL.Disable(EnableCap.CullFace);

    }

    /// <summary>
    /// Marks the buffers to be recreated at the current viewport size on the next preparation pass.
    /// </summary>
    public void Resize()
    {
        // Only sets a flag, so it is cheap to call on every resize event; the GL work waits until
        // the next preparation pass.
        bufferLoaded = false;
    }

    /// <inheritdoc cref="MaterialProperty.GetParameters"/>
    public override object[] GetParameters()
    {
        return new object[] { Active, Alpha, IndexOfRefraction, BeerLambert, Scatter };
    }

    /// <inheritdoc cref="MaterialProperty.SetParameters(object[])"/>
    [ExcludeFromCodeCoverage]
    public override void SetParameters(object[] data)
    {
        // Any array whose length is not 5 is ignored. If a cast fails partway, the fields already
        // assigned keep their new values and the error is swallowed.
        if (data.Length != 5)
        {
            return;
        }
        try
        {
            Active = (bool)data[0];
            // The values must be boxed as double; a boxed float fails the unboxing cast. The order
            // matches the order GetParameters uses.
            Alpha = (double)data[1];
            IndexOfRefraction = (double)data[2];
            BeerLambert = (bool)data[3];
            Scatter = (double)data[4];
        }
        catch (Exception)
        {
        }
    }
}
