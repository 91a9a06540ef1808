/*
 * Loads resources embedded in the assembly of a given type and names them by the type's namespace,
 * an optional folder and the resource name. The bool methods with out parameters do the work: they
 * log the path they try, then return false when an exception occurs or nothing is found. The
 * overloads without out parameters turn that false into null, and the string variants read the
 * stream they find into text.
 */
using System;
using System.IO;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Resources;

public class ResourceHelper : IResourceHelper {
    private readonly IColibriLoggerSingleton logger;

    public ResourceHelper(IColibriLoggerSingleton logger) {
        this.logger = logger;
    }

    public Stream TryGetManifestResourceStream(Type type, string folder, string embeddedResourceName) {
        if (!TryGetManifestResourceStream(type, folder, embeddedResourceName, out var stream)) {
            return null;
        }

        return stream;
    }

    public bool TryGetManifestResourceStream(Type type, string folder, string embeddedResourceName, out Stream stream) {
        stream = null;

        string modulePath;
        try {
            // With namespace "A.B", folder "Icons" and name "x.svg", this gives "A.B.Icons.x.svg",
            // and an empty folder gives "A.B.x.svg". A null folder makes Equals throw, and the
            // catch turns that into false.
            modulePath = folder.Equals("")
                ? type.Namespace + "." + embeddedResourceName
                : $"{type.Namespace}.{folder}.{embeddedResourceName}";
            // A type without a namespace produces a name that starts with a dot, and that dot is
            // removed here.
            if (modulePath.StartsWith(".")) {
                modulePath = modulePath.Substring(1, modulePath.Length - 1);
            }

            logger.InfoFormat("Try to load resource path: {0}", modulePath);
            stream = type.Module.Assembly.GetManifestResourceStream(modulePath);
        }
        catch (Exception ex) {
            var errorText = $"Error in TryGetManifestResourceStream, could not load resource: {type}, {folder}, {embeddedResourceName}; because of : {ex}";
            logger.Error(errorText);
            return false;
        }

        if (stream != null) {
            return true;
        }

        var streamNullErrorText = $"TryGetManifestResourceStream: Stream is null, check the input: {type.Namespace}, {folder}, {embeddedResourceName}, path={modulePath}";
        logger.Error(streamNullErrorText);
        return false;
    }


    public bool TryGetManifestResourceString(Type type, string folder, string fileName, out string str) {
        str = "";
        if (!TryGetManifestResourceStream(type, folder, fileName, out var svgStream)) {
            return false;
        }

        str = StringFromStream(svgStream);
        return true;
    }

    public string TryGetManifestResourceString(Type type, string folder, string fileName) {
        if (!TryGetManifestResourceString(type, folder, fileName, out var str)) {
            return null;
        }

        return str;
    }

    private static string StringFromStream(Stream stream) {
        var text = new StreamReader(stream).ReadToEnd();
        // Because the stream is rewound after reading, it must support seeking.
        stream.Position = 0;
        return text;
    }
}
