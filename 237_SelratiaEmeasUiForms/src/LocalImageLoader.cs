#nullable enable

using System.Reflection;

namespace Selratia.Emeas.Ui.Forms;

/// <summary>
/// Provides methods for loading images that are embedded as resources.
/// </summary>
/// <remarks>All images must be embedded resources.
/// Resource path for an image: [project namespace]/Resources/[image name].[image extension]
/// For embedding the image how an embedded resource, first import the image in the project's root directory, then make the following modifications to the csproj file:
/// Use the following tags for embedding each image.
/// To use a set of images, embed them individually, keeping their location in the Resources path of project.
/// <ItemGroup>
///   <EmbeddedResource Include="Resources/[image name].[image extension]" />
/// </ItemGroup>
/// </remarks>
public static class LocalImageLoader
{
    /// <summary>
    /// Gets embedded image.
    /// </summary>
    /// <param name="resourceName">Resource name.</param>
    /// <returns>Embedded image.</returns>
    public static Image GetEmbeddedImage(string resourceName)
    {
        // The stream is disposed once an independent copy of the Bitmap has been built from it.
        using var resourceStream = GetManifestResourceStream(resourceName);

        using var streamImage = new Bitmap(resourceStream);
        var image = new Bitmap(streamImage);
        return image;
    }

    /// <summary>
    /// Gets manifest resource stream.
    /// </summary>
    /// <param name="resourceName">Resource name.</param>
    /// <returns>Manifest resource stream.</returns>
    private static Stream GetManifestResourceStream(string resourceName)
    {
        var assembly = Assembly.GetExecutingAssembly();
        // The resource is matched by suffix, so Single throws when no resource ends with the name
        // or when more than one does, for example "paste.png" and "copy-paste.png".
        var actualResourceName = assembly.GetManifestResourceNames().Single(str => str.EndsWith(resourceName));
        var retStream = assembly.GetManifestResourceStream(actualResourceName);

        // The name was just taken from the manifest list, so the stream lookup is expected to find
        // it.
        return retStream!;
    }
}
