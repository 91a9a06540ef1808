/*
 * Keeps a set of OpenGL buffer names that are generated together, and deletes them on disposal
 * when the Loaded flag allows it.
 */
namespace Selratia.Mosaic.Base;

using System;
using OpenTK.Graphics.OpenGL;
using Selratia.Mosaic.CIELab3D;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;

/// <summary>
/// Class for objects which need a buffer. 
/// </summary>
public class SharedBuffer : IDisposable
{
    public int[] BufferId;
    public bool Loaded;

    public void CreateBuffers(int size)
    {
        BufferId = new int[size];
        // A GL context must be current here; BufferId is filled with new names and Loaded is left
        // false.
        GL.GenBuffers(BufferId.Length, BufferId);
        Loaded = false;
    }

    public SharedBuffer()
    {
        Loaded = false;
    }

    public void Dispose()
    {
        // Deletion happens only while Loaded is true; a failure is written to the console and
        // logged at debug level, not rethrown.
        if ( Loaded )
        {
            try
            {
                GL.DeleteBuffers(BufferId.Length, BufferId);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                ServiceLocator.ObjectFactory.Create<IColibriLogger>().Debug("Dispose of SharedBuffer.", ex);
            }
        }
        Loaded = false;
    }
}
