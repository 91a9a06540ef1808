/*
 * Opens a built-in ICC profile from this assembly's embedded resources, throwing
 * IccProfileNotFoundException if the profile has no definition or its resource is absent.
 */
using System.Reflection;
using Selratia.Icc.Abstractions.Enums;
using Selratia.Icc.Abstractions.Interfaces;
using Selratia.Icc.Exceptions;
using Selratia.Icc.Profiles;

namespace Selratia.Icc;

public class IccProfileManager : IIccProfileManager
{
    public Stream GetIccProfileAsStream(IccBuiltInProfile builtInProfile)
    {
        if (!IccProfileDefinition.TryGetFromIccProfile(builtInProfile, out var profileDefinition))
        {
            throw new IccProfileNotFoundException(builtInProfile);
        }

        var assembly = Assembly.GetExecutingAssembly();
        // Manifest lookup needs this exact prefix plus the definition's resource name.
        var resourceName = "Colibri.Icc.Profiles." + profileDefinition.ResourceName;

        return assembly.GetManifestResourceStream(resourceName) ?? throw new IccProfileNotFoundException(builtInProfile);
    }
}
