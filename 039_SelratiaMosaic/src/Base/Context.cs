/*
 * Empty class with a parameterless constructor that holds no state and does no work.
 */
using OpenTK.Mathematics;

using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Windowing.Desktop;
using OpenTK.Windowing.Common;
using OpenTK.Windowing.GraphicsLibraryFramework;

namespace Selratia.Mosaic.Base;

public class Context
{
    public Context()
    {
    }
}
