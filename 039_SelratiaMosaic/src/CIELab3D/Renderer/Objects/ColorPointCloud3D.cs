/*
 * Draws a cloud of 3D vertex positions with OpenGL, either as points from its own vertex buffer or
 * as one copy of a shared sphere mesh per vertex, optionally with Blinn-Phong lighting, and can
 * also draw every vertex in its own flat color for picking. Render and ColorPickRender are the
 * entry points: each takes its mode from flags on the context, creates missing buffers lazily, and
 * if drawing throws, rebuilds that mode's shader and buffers and tries once more. Selections held
 * by the context are drawn in the selection color before the cloud itself. Update and
 * GetSelectionIndicesAndUpdate swap in a new vertex array and free the old buffer, so the next
 * Render uploads the new data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OpenTK.Graphics.OpenGL;
using Color = OpenTK.Mathematics.Color4;
using OpenTK.Mathematics;

using CIELab3D.ConvexHull;
using Selratia.Mosaic.Geometry;
using Selratia.Mosaic.CIELab3D.Shader.Points;
using Selratia.Mosaic.CIELab3D.Shader.Picking;

namespace Selratia.Mosaic.CIELab3D.Renderer.Objects
{
    public class ColorPointCloud3D
    {
        /// <summary>
        /// Kept equal to Vertices.Length by the constructor and Update, and used as the draw count
        /// in every render path.
        /// </summary>
        public int VerticesCount{ get; private set; }

        /// <summary>
        /// Handle of the GL buffer that holds Vertices; it is only valid while bufferLoaded is
        /// true.
        /// </summary>
        protected int Vbo;
        /// <summary>
        /// Held as 0 or 1 rather than a bool so it can go straight into the shaders' UseTrueColor
        /// uniform through GL.Uniform1.
        /// </summary>
        private int useTrueColor;     
        /// <summary>
        /// Tells Render whether Vbo must be created first, and stops Dispose from deleting a buffer
        /// that was never made or is already gone.
        /// </summary>
        private bool bufferLoaded = false;

        private PointShader PointShaderObj = new PointShader();        
        private PickPointShader PickShader = new PickPointShader();        

        /// <summary>
        /// Vertex count of the shared sphere mesh, three per triangle, so it can be passed to
        /// DrawArrays. It is static and shared by every cloud, and is set by CreateSphereBuffer.
        /// </summary>
        public static int SphereNumPoints { get; private set; }
        private SphereShader SphereShaderObj = new SphereShader();
        private SphereShaderAdvanced AdvancedSphereShader = new SphereShaderAdvanced();
        private PickSphereShader PickSphereShaderObj = new PickSphereShader();



        public VertexV3F[] Vertices { get; private set; }

        public bool UseTrueColor
        {
            get {return useTrueColor == 1; }
            set { useTrueColor = value ? 1 : 0; }
        }

        public bool Visible { get; set; }

        public Color Color { get; set; }
        
        /// <summary>
        /// No GL call is made here; the vertex buffer is created on the first Render.
        /// </summary>
        public ColorPointCloud3D( VertexV3F[] vertices , Color pointColor)
        {
            this.Visible = true;
            this.UseTrueColor = false;
            this.Color = pointColor;
                        
            VerticesCount = vertices.Length;
            Vertices = vertices;            
        }

        public int GetVbo()
        {
            return Vbo;
        }

        public void CreateBuffer()
        {
            // Uploads the current Vertices as tightly packed positions and then unbinds, so no
            // later GL code writes into this buffer by accident.
            GL.GenBuffers(1, out Vbo);
            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
            GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(VertexV3F.SizeInFloats() * Vertices.Length), Vertices, BufferUsageHint.DynamicDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            bufferLoaded = true;
        }

        public void Update(VertexV3F[] vertices)
        {            
            // The new array is stored first, because Dispose below only frees the GL buffer. Once
            // bufferLoaded is false, the next Render calls CreateBuffer and uploads this array.
            // Without Dispose the buffer would still hold the old positions.
            VerticesCount = vertices.Length;
            Vertices = vertices;
            
            Dispose();
        }

        /// <summary>
        /// Maps the current selections onto a new vertex array by matching positions exactly. Each
        /// selection that belongs to this cloud is checked against this cloud's old vertices. A
        /// position that occurs several times in the new array yields several indices, and a
        /// selection whose index is out of range for the old array is dropped.
        /// </summary>
        public List<int> GetSelectionIndicesAndUpdate(VertexV3F[] vertices, ContextCieLab3D contextCieLab3D)
        {
            // Old positions are read from Vertices, so this loop must run before Update replaces
            // that array. Example: if a selection has index 2 and Vertices[2] equals new vertices
            // 0 and 5, both 0 and 5 are added.
            List<int> newSelectionIndices = new List<int>();
            foreach (SelectedPoint point in contextCieLab3D.Selections)
            {
                // Skips selections on other clouds and indices that go past the old array, so
                // Vertices[point.Index] below stays in range.
                if(point.Cloud == this && point.Index < Vertices.Length){
                    for(int i = 0; i < vertices.Length; i++)
                    {
                        if(vertices[i].position.Equals(Vertices[point.Index].position)){
                            newSelectionIndices.Add(i);
                        }
                    }                    
                }
            }

            // Update must come after the matching loop, since it overwrites Vertices and frees the
            // buffer.
            Update(vertices);

            return newSelectionIndices;
        }
        
        /// <summary>
        /// Builds the sphere mesh once and stores it on the context, so every cloud draws from the
        /// same buffer until SphereBuffer.Loaded is cleared. SphereNumPoints is set to three
        /// vertices per triangle of the generated mesh.
        /// </summary>
        private static void CreateSphereBuffer(ContextCieLab3D contextCieLab3D)
        {
            contextCieLab3D.SphereBuffer.CreateBuffers(1);
            contextCieLab3D.glControl.MakeCurrent();

            // Mesh detail and radius come from the context, so changing them only has an effect
            // once this method runs again.
            TriangleV3Fn3F[] vertices = Sphere.CreateNSphereSmooth(contextCieLab3D.SphereIteration, contextCieLab3D.SphereSize);
            SphereNumPoints = vertices.Length * 3;

            GL.BindBuffer(BufferTarget.ArrayBuffer, contextCieLab3D.SphereBuffer.BufferId[0]);
            GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(TriangleV3Fn3F.SizeInFloats() * vertices.Length), vertices, BufferUsageHint.StreamDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            contextCieLab3D.SphereBuffer.Loaded = true;
        }

        /// <summary>
        /// If the cloud is hidden, nothing is created or drawn. If it is visible, missing buffers
        /// are made first and then one of three paths is chosen.
        /// </summary>
        public void Render(ContextCieLab3D contextCieLab3D)
        {
            if (!Visible)
                return;

            // Created lazily here, after construction or after Update or Dispose, so the upload
            // runs on the GL context that is drawing.
            if (!bufferLoaded)
                CreateBuffer();
                        
            if(contextCieLab3D.UseSpheres)
            {
                // The sphere mesh lives on the context and not on this object, so only the first
                // cloud drawn in sphere mode builds it.
                if (!contextCieLab3D.SphereBuffer.Loaded)
                    CreateSphereBuffer(contextCieLab3D);
                              
                if (contextCieLab3D.UseBlinnPhong)
                {
                    // On any exception the shader object and buffers are rebuilt and the draw runs
                    // once more. If that second try throws, the exception leaves Render.
                    try
                    {
                        RenderWithSpheresBlinnPhong(contextCieLab3D);
                    }
                    catch (Exception e)
                    {
                        RecoverBlinnPhong(contextCieLab3D);
                        RenderWithSpheresBlinnPhong(contextCieLab3D);
                    }
                    
                }
                else
                {
                    try
                    {
                        RenderWithSpheres(contextCieLab3D);
                    }
                    catch (Exception e)
                    {
                        RecoverSpheres(contextCieLab3D);
                        RenderWithSpheres(contextCieLab3D);
                    }
                }
                
            }
            else
            {
                // Point mode uses the same pattern: rebuild the point shader and vertex buffer,
                // then draw once more.
                try
                {
                    RenderWithPoints(contextCieLab3D);
                }
                catch (Exception e)
                {
                    RecoverPoints();
                    RenderWithPoints(contextCieLab3D);
                }
            }
        }

        /// <summary>
        /// Makes a new point shader object and a new vertex buffer from the current Vertices. The
        /// shared sphere mesh is left alone.
        /// </summary>
        private void RecoverPoints()
        {
            PointShaderObj = new PointShader();
            CreateBuffer();
        }

        /// <summary>
        /// Sphere drawing needs both the cloud's buffer and the shared mesh, so both are rebuilt
        /// together with the shader.
        /// </summary>
        private void RecoverSpheres(ContextCieLab3D contextCieLab3D)
        {
            SphereShaderObj = new SphereShader();
            CreateBuffer();
            CreateSphereBuffer(contextCieLab3D);
        }

        /// <summary>
        /// Same as RecoverSpheres, but it replaces the lit sphere shader.
        /// </summary>
        private void RecoverBlinnPhong(ContextCieLab3D contextCieLab3D)
        {
            AdvancedSphereShader = new SphereShaderAdvanced();
            CreateBuffer();
            CreateSphereBuffer(contextCieLab3D);
        }

        /// <summary>
        /// Draws each vertex as one GL point. Any selected points are drawn first as single points
        /// in the selection color, and then the whole cloud is drawn.
        /// </summary>
        private void RenderWithPoints(ContextCieLab3D contextCieLab3D)
        {
            GL.UseProgram(PointShaderObj.ProgId);

            foreach (var attrib in PointShaderObj.Attributes.Values)
                GL.EnableVertexAttribArray(attrib);

            GL.UniformMatrix4(PointShaderObj.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);

            // The inverse grid scale for LCh or Lab is chosen to match the UseLch uniform set a
            // few lines below.
            if (contextCieLab3D.UseLCh)    
                GL.UniformMatrix4(PointShaderObj.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScaleInv);  
            else
                GL.UniformMatrix4(PointShaderObj.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScaleInv);

            GL.UniformMatrix4(PointShaderObj.ColorMatrix.Id, false, ref contextCieLab3D.ColorMatrixInv);
            GL.UniformMatrix4(PointShaderObj.Lab2EyeMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);

            GL.Uniform4(PointShaderObj.Color.Id, Color);
            GL.Uniform1(PointShaderObj.UseLch.Id, contextCieLab3D.UseLCh ? 1 : 0);
           
            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);                
            // Stride 0 means the positions are read as packed groups of three floats, the same
            // layout CreateBuffer uploads.
            GL.VertexAttribPointer(PointShaderObj.Position.Id, 3, VertexAttribPointerType.Float, false, 0, 0);
                        
            // selected points
            if (contextCieLab3D.Selections != null && contextCieLab3D.ShowSelection)
            {
                // True color is turned off so that selected points take the selection color
                // instead of their own.
                GL.Uniform1(PointShaderObj.UseTrueColor.Id, 0);

                for (int i = 0; i < contextCieLab3D.Selections.Count; i++)
                {
                    // A selection is drawn only if it belongs to this cloud and its index fits the
                    // current array, so entries left over from a larger array are skipped.
                    if (this == contextCieLab3D.Selections[i].Cloud &&
                        contextCieLab3D.Selections[i].Index < this.Vertices.Length)
                    {
                        // draw it
                        GL.Uniform4(PointShaderObj.Color.Id, (Color)contextCieLab3D.SelectionColor);
                        // The first argument is the start vertex, so this draws just that one
                        // vertex from Vbo.
                        GL.DrawArrays(PrimitiveType.Points, contextCieLab3D.Selections[i].Index, 1);
                    }
                }
            }

            // The cloud's own true-color flag and color are set again here, because the selection
            // loop changed both.
            GL.Uniform1(PointShaderObj.UseTrueColor.Id, this.useTrueColor);
            GL.Uniform4(PointShaderObj.Color.Id, Color);
            GL.DrawArrays(PrimitiveType.Points, 0, VerticesCount);

            foreach (var attrib in PointShaderObj.Attributes.Values)
                GL.DisableVertexAttribArray(attrib);

            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        /// <summary>
        /// Draws the shared sphere mesh once per vertex with alpha blending on. Each copy is moved
        /// to the vertex position through the Translation uniform, so positions come from the
        /// Vertices array and not from Vbo, and the number of draw calls grows with the vertex
        /// count.
        /// </summary>
        private void RenderWithSpheres(ContextCieLab3D contextCieLab3D)
        {
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);


            GL.UseProgram(SphereShaderObj.ProgId);
            
            foreach (var attrib in SphereShaderObj.Attributes.Values)
                GL.EnableVertexAttribArray(attrib);

            GL.UniformMatrix4(SphereShaderObj.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);

            if (contextCieLab3D.UseLCh)
                GL.UniformMatrix4(SphereShaderObj.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScaleInv);
            else
                GL.UniformMatrix4(SphereShaderObj.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScaleInv);

            // The undistortion vector is passed on so the shader can rescale the sphere.
            GL.Uniform3(SphereShaderObj.ReScaleSphere.Id, contextCieLab3D.UndistortionVector);
            
            GL.UniformMatrix4(SphereShaderObj.ColorMatrix.Id, false, ref contextCieLab3D.ColorMatrixInv);
            GL.UniformMatrix4(SphereShaderObj.Lab2EyeMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);
                            
            GL.Uniform4(SphereShaderObj.Color.Id, Color);
            GL.Uniform1(SphereShaderObj.UseLch.Id, contextCieLab3D.UseLCh ? 1 : 0);

            GL.BindBuffer(BufferTarget.ArrayBuffer, contextCieLab3D.SphereBuffer.BufferId[0]);
            // Each mesh vertex is read as six floats, a position followed by a normal at a 12-byte
            // offset, 24 bytes in all.
            GL.VertexAttribPointer(SphereShaderObj.Position.Id, 3, VertexAttribPointerType.Float, false, 24, 0);
            GL.VertexAttribPointer(SphereShaderObj.Normal.Id, 3, VertexAttribPointerType.Float, false, 24, 3 * sizeof(float));
                        
            // selected points
            if (contextCieLab3D.Selections != null && contextCieLab3D.ShowSelection)
            {
                GL.Uniform1(SphereShaderObj.UseTrueColor.Id, 0);
                
                for (int i = 0; i < contextCieLab3D.Selections.Count; i++)
                {
                    if (this == contextCieLab3D.Selections[i].Cloud && 
                        contextCieLab3D.Selections[i].Index < this.Vertices.Length)
                    {
                        // draw it
                        GL.Uniform4(SphereShaderObj.Color.Id, (Color)contextCieLab3D.SelectionColor);
                        // A selected vertex gets its own sphere, drawn in the selection color at
                        // that vertex's position.
                        GL.Uniform3(SphereShaderObj.Translation.Id, Vertices[contextCieLab3D.Selections[i].Index].position);
                        GL.DrawArrays(PrimitiveType.Triangles, 0, ColorPointCloud3D.SphereNumPoints);
                    }
                }
            }
            
            // Restores the cloud's color and true-color flag after the selection draws, then draws
            // one sphere per vertex.
            GL.Uniform1(SphereShaderObj.UseTrueColor.Id, this.useTrueColor);
            GL.Uniform4(SphereShaderObj.Color.Id, Color);
            for (int i = 0; i < this.VerticesCount; i++)
            {
                GL.Uniform3(SphereShaderObj.Translation.Id, Vertices[i].position);
                GL.DrawArrays(PrimitiveType.Triangles, 0, ColorPointCloud3D.SphereNumPoints);
            }

            foreach (var attrib in SphereShaderObj.Attributes.Values)
                GL.DisableVertexAttribArray(attrib);

            // Blending is turned off again so the other draw paths start without it.
            GL.Disable(EnableCap.Blend);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
                        
        }

       
        /// <summary>
        /// Follows the same steps as RenderWithSpheres, and also sends light direction, half vector
        /// and colors plus material values. The cloud color serves as both the ambient and the
        /// diffuse material color.
        /// </summary>
        private void RenderWithSpheresBlinnPhong(ContextCieLab3D contextCieLab3D)
        {
            GL.UseProgram(AdvancedSphereShader.ProgId);

            GL.Enable(EnableCap.Blend);      
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);


            GL.UseProgram(AdvancedSphereShader.ProgId);

            foreach (var attrib in AdvancedSphereShader.Attributes.Values)
                GL.EnableVertexAttribArray(attrib);

            GL.UniformMatrix4(AdvancedSphereShader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
            GL.UniformMatrix4(AdvancedSphereShader.Lab2EyeMatrix.Id,     false, ref contextCieLab3D.TransLab2Eye);    
            GL.Uniform1(AdvancedSphereShader.UseLch.Id,                   contextCieLab3D.UseLCh ? 1 : 0);



            GL.UniformMatrix4(AdvancedSphereShader.ColorMatrix.Id, false, ref contextCieLab3D.ColorMatrixInv);

            if (contextCieLab3D.UseLCh)
                GL.UniformMatrix4(AdvancedSphereShader.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScaleInv);
            else
                GL.UniformMatrix4(AdvancedSphereShader.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScaleInv);

            GL.Uniform3(AdvancedSphereShader.ReScaleSphere.Id, contextCieLab3D.UndistortionVector);

            // The light values come from the context, so every cloud is lit the same way.
            GL.Uniform4(AdvancedSphereShader.LightDir_Direction.Id,       contextCieLab3D.Light.direction);
            GL.Uniform4(AdvancedSphereShader.LightDir_Halfvector.Id,      contextCieLab3D.Light.halfvector);
            GL.Uniform4(AdvancedSphereShader.LightDir_AmbientColor.Id,    contextCieLab3D.Light.ambient_color);
            GL.Uniform4(AdvancedSphereShader.LightDir_DiffuseColor.Id,    contextCieLab3D.Light.diffuse_color);
            GL.Uniform4(AdvancedSphereShader.LightDir_SpecularColor.Id,   contextCieLab3D.Light.specular_color);
                       

            GL.Uniform4(AdvancedSphereShader.Material_AmbientColor.Id,    Color);
            GL.Uniform4(AdvancedSphereShader.Material_DiffuseColor.Id,    Color);
            // Specular color and exponent come from the context's shared sphere material; only
            // ambient and diffuse follow each cloud.
            GL.Uniform4(AdvancedSphereShader.Material_SpecularColor.Id,   contextCieLab3D.SphereMaterial.specular_color);
            GL.Uniform1(AdvancedSphereShader.Material_SpecularExponent.Id, contextCieLab3D.SphereMaterial.specular_exponent);
            

            GL.BindBuffer(BufferTarget.ArrayBuffer, contextCieLab3D.SphereBuffer.BufferId[0]);
            GL.VertexAttribPointer(AdvancedSphereShader.Position.Id, 3, VertexAttribPointerType.Float, false, 24, 0);
            GL.VertexAttribPointer(AdvancedSphereShader.Normal.Id, 3, VertexAttribPointerType.Float, false, 24, 3 * sizeof(float));

            // selected points
            if (contextCieLab3D.Selections != null && contextCieLab3D.ShowSelection)
            {
                GL.Uniform1(AdvancedSphereShader.UseTrueColor.Id, 0);
                
                for (int i = 0; i < contextCieLab3D.Selections.Count; i++)
                {
                    if (this == contextCieLab3D.Selections[i].Cloud &&
                        contextCieLab3D.Selections[i].Index < this.Vertices.Length)
                    {
                        // draw it
                        GL.Uniform4(AdvancedSphereShader.Material_AmbientColor.Id, (Color)contextCieLab3D.SelectionColor);
                        GL.Uniform4(AdvancedSphereShader.Material_DiffuseColor.Id, (Color)contextCieLab3D.SelectionColor);
                        GL.Uniform3(AdvancedSphereShader.Translation.Id, Vertices[contextCieLab3D.Selections[i].Index].position);
                        GL.DrawArrays(PrimitiveType.Triangles, 0, ColorPointCloud3D.SphereNumPoints);
                    }
                }
            }
            
            GL.Uniform1(AdvancedSphereShader.UseTrueColor.Id, this.useTrueColor);
            // Puts the cloud color back into both material slots before drawing all the spheres.
            GL.Uniform4(AdvancedSphereShader.Material_AmbientColor.Id, Color);
            GL.Uniform4(AdvancedSphereShader.Material_DiffuseColor.Id, Color);
            for (int i = 0; i < this.VerticesCount; i++)
            {
                GL.Uniform3(AdvancedSphereShader.Translation.Id, Vertices[i].position);
                GL.DrawArrays(PrimitiveType.Triangles, 0, ColorPointCloud3D.SphereNumPoints);
            }

            foreach (var attrib in AdvancedSphereShader.Attributes.Values)
                GL.DisableVertexAttribArray(attrib);

            GL.Disable(EnableCap.Blend);      
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);                  
        }


        /// <summary>
        /// Gives every vertex a running id that starts at index, and moves index forward by
        /// VerticesCount. When the cloud is hidden it still moves index forward without drawing, so
        /// ids for the clouds after it stay the same whether or not it is shown.
        /// </summary>
        public void ColorPickRender(ContextCieLab3D contextCieLab3D, ref int index)
        {
            if(!Visible){
                index += VerticesCount;
                return;
            }

            if(contextCieLab3D.UseSpheres)
            {
                // On an exception the pick shader and buffers are rebuilt and the draw runs once
                // more. A second failure leaves the method.
                try
                {
                    ColorPickRenderWithSpheres(contextCieLab3D, ref index);
                }
                catch (Exception e)
                {
                    RecoverColorPickWithSpheres(contextCieLab3D);
                    ColorPickRenderWithSpheres(contextCieLab3D, ref index);
                }
            }
            else
            {
                try
                {
                    ColorPickRenderWithPoints(contextCieLab3D, ref index);
                }
                catch (Exception e)
                {
                    RecoverColorPickWithPoints();
                    ColorPickRenderWithPoints(contextCieLab3D, ref index);
                }
            }
        }

        /// <summary>
        /// Replaces the point pick shader object and makes a new vertex buffer from the current
        /// Vertices.
        /// </summary>
        private void RecoverColorPickWithPoints()
        {
            PickShader = new PickPointShader();
            CreateBuffer();
        }

        /// <summary>
        /// Sphere picking needs the cloud buffer and the shared mesh, so both are rebuilt along
        /// with the shader.
        /// </summary>
        private void RecoverColorPickWithSpheres(ContextCieLab3D contextCieLab3D)
        {
            PickSphereShaderObj = new PickSphereShader();
            CreateBuffer();
            CreateSphereBuffer(contextCieLab3D);
        }

        /// <summary>
        /// Draws each vertex as its own point in a flat color that encodes its running id, using
        /// one draw call per vertex.
        /// </summary>
        public void ColorPickRenderWithPoints(ContextCieLab3D contextCieLab3D, ref int index)
        {
            GL.UseProgram(PickShader.ProgId);

            GL.Enable(EnableCap.AlphaTest);

            foreach (var attrib in PickShader.Attributes.Values)
                GL.EnableVertexAttribArray(attrib);

            GL.UniformMatrix4(PickShader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
            GL.UniformMatrix4(PickShader.DeltaTransMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);

            GL.Uniform1(PickShader.UseLch.Id, contextCieLab3D.UseLCh ? 1 : 0);
            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
            GL.VertexAttribPointer(PickShader.Position.Id, 3, VertexAttribPointerType.Float, false, 0, 0);

            // The low 24 bits of index become R, G and B, low byte first. Example: index 300 is
            // 0x12C, which gives R=44, G=1, B=0. Bits above the 24th are dropped, so ids 16777216
            // apart give the same color.
            for (int i = 0; i < this.VerticesCount; i++)
            {
                byte R = (byte)((index & 0x000000FF) >> 0);
                byte G = (byte)((index & 0x0000FF00) >> 8);
                byte B = (byte)((index & 0x00FF0000) >> 16);

                // index goes up for every vertex drawn, so after the loop it is the first id for
                // the next cloud.
                index++;
                // The byte constructor of Color4 scales each channel to the range 0 to 1, and
                // alpha is always fully opaque.
                GL.Uniform4(PickShader.Color.Id, new Color(R, G, B, 255));
                GL.DrawArrays(PrimitiveType.Points, i, 1);
            }

            foreach (var attrib in PickShader.Attributes.Values)
                GL.DisableVertexAttribArray(attrib);

            GL.Disable(EnableCap.AlphaTest);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        }


        /// <summary>
        /// Picking version of sphere mode: each vertex's sphere is drawn in its id color. Only the
        /// position attribute is set, so the normals in the mesh are not read here.
        /// </summary>
        public void ColorPickRenderWithSpheres(ContextCieLab3D contextCieLab3D, ref int index)
        {
            // This method builds the shared mesh itself if it is missing, because picking can run
            // before any sphere Render has made it.
            if (!contextCieLab3D.SphereBuffer.Loaded )
                CreateSphereBuffer(contextCieLab3D);

            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

            GL.UseProgram(PickSphereShaderObj.ProgId);

            foreach (var attrib in PickSphereShaderObj.Attributes.Values)
                GL.EnableVertexAttribArray(attrib);

            GL.UniformMatrix4(PickSphereShaderObj.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
            
            if (contextCieLab3D.UseLCh)
                GL.UniformMatrix4(PickSphereShaderObj.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScaleInv);
            else
                GL.UniformMatrix4(PickSphereShaderObj.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScaleInv);

            GL.UniformMatrix4(PickSphereShaderObj.Lab2EyeMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);

            GL.Uniform1(PickSphereShaderObj.UseLch.Id, contextCieLab3D.UseLCh ? 1 : 0);
                        
            GL.BindBuffer(BufferTarget.ArrayBuffer, contextCieLab3D.SphereBuffer.BufferId[0]);
            GL.VertexAttribPointer(PickSphereShaderObj.Position.Id, 3, VertexAttribPointerType.Float, false, 24, 0);
         
            

            // Uses the same 24-bit id encoding as ColorPickRenderWithPoints, so ids follow on
            // across clouds whichever mode is active.
            for (int i = 0; i < this.VerticesCount; i++)
            {
                byte R = (byte)((index & 0x000000FF) >> 0);
                byte G = (byte)((index & 0x0000FF00) >> 8);
                byte B = (byte)((index & 0x00FF0000) >> 16);

                index ++;
                GL.Uniform4(PickSphereShaderObj.Color.Id, new Color(R, G, B, 255));
                GL.Uniform3(PickSphereShaderObj.Translation.Id, Vertices[i].position);
                GL.DrawArrays(PrimitiveType.Triangles, 0, ColorPointCloud3D.SphereNumPoints);
            }
            
            foreach (var attrib in PickSphereShaderObj.Attributes.Values)
                GL.DisableVertexAttribArray(attrib);

            GL.Disable(EnableCap.Blend);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
       }

        /// <summary>
        /// Reads from the CPU-side array, so a value below 0 or not below Vertices.Length throws as
        /// normal array indexing does.
        /// </summary>
        public Vector3 GetVertice(int index)
        {
            return Vertices[index].position;
        }

        /// <summary>
        /// Frees only the GL buffer; Vertices is kept. Calling it again does nothing, and the next
        /// Render creates a buffer again.
        /// </summary>
        public void Dispose()
        {
            if (!bufferLoaded)
                return;

            GL.DeleteBuffers(1, ref Vbo);
            bufferLoaded = false;
        }

        /// <summary>
        /// Always generates a new buffer from the current Vertices and marks it loaded, even if
        /// bufferLoaded is already true.
        /// </summary>
        public void RecreateBuffer()
        {
            CreateBuffer();
        }
        
    }
}
