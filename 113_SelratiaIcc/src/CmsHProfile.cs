/*
 * Owns a native profile handle and closes it via cmsCloseProfile, from Dispose or else from the
 * finalizer.
 */
using Selratia.Icc.Abstractions.Interfaces;

namespace Selratia.Icc;

public sealed class CmsHProfile : ICmsHProfile
{
    public CmsHProfile(nuint profileHandle)
    {
        ProfileHandle = profileHandle;
    }

    public nuint ProfileHandle { get; private set; }
    
    ~CmsHProfile()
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
        if (ProfileHandle == UIntPtr.Zero)
        {
            return;
        }
        
        LittleCmsWrapper.cmsCloseProfile(ProfileHandle);
        // Zeroing makes repeat calls return early, so the handle closes at most once.
        ProfileHandle = UIntPtr.Zero;
    }
}
