/*
 * Engine services an object may call: reporting itself as failed, asking for a redraw, and reading
 * the OpenGL version, screen size and supersampling and multisampling capabilities.
 */
using System;
using Selratia.Biz.ObjectViewer3D.Objects;

namespace Selratia.Biz.ObjectViewer3D.Core
{
    public interface IEngineForObject
    {
        void ReportFatalObject(Object3D fatalObject3);
        void Invalidate();

        System.Version OpenGLVersion { get; }

        int ScreenWidth { get; }
        int ScreenHeight { get; }

        int SupersamplingTexture { get; }

        bool UseMultisampling { get; }
        bool MultisampleSupport { get; }
        int MultisampleMaxSamples { get; }
        bool MultisampleFboSupport { get; }
    }
}
