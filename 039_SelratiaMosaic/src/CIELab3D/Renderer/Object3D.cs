/*
 * Base for the renderers: holds buffer handle fields, with a finalizer that calls Dispose.
 */
using System;

namespace Selratia.Mosaic.CIELab3D.Renderer
{
    public class Object3D : IDisposable
    {
        protected int Vbo;
        protected int Ibo;

        public virtual void Dispose()
        {
        }

        ~Object3D() => Dispose();
    }
}
