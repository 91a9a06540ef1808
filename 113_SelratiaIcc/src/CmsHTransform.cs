/*
 * Owns a native transform handle and deletes it via cmsDeleteTransform, from Dispose or else from
 * the finalizer; a zero handle is never deleted.
 */
using Selratia.Icc.Abstractions.Interfaces;

namespace Selratia.Icc;

public sealed class CmsHTransform : ICmsHTransform
{
    public CmsHTransform(nuint transformHandle)
    {
        TransformHandle = transformHandle;
    }

    public nuint TransformHandle { get; private set; }

    ~CmsHTransform()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);

        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (TransformHandle == UIntPtr.Zero)
        {
            return;
        }
        
        LittleCmsWrapper.cmsDeleteTransform(TransformHandle);
        // Clearing the handle lets repeat Dispose calls return early.
        TransformHandle = UIntPtr.Zero;
    }
}
