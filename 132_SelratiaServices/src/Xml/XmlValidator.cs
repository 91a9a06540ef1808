/*
 * Validates an XML stream against one schema and reports the problems as two message lists instead
 * of throwing. A local handler sorts each validation event by severity into "Error: " or "Warning:
 * " messages. Loading the stream into an XmlDocument drives the validating reader over the whole
 * content. Input that is not well-formed XML still throws from Load.
 */
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Selratia.Services.Xml;

public class XmlValidator : IXmlValidator
{
    public void Validate(XmlSchema schema, Stream xmlDocument, out IList<string> validationErrors, out IList<string> validationWarnings)
    {
        IList<string> errors = new List<string>();
        IList<string> warnings = new List<string>();

        void OnValidation(object? sender, ValidationEventArgs args)
        {
            switch (args.Severity)
            {
                case XmlSeverityType.Error:
                    errors.Add($"Error: {args.Message}");

                    break;
                case XmlSeverityType.Warning:
                    warnings.Add($"Warning: {args.Message}");
                    break;

                default:
                    // XmlSeverityType defines only Error and Warning, so this branch covers any
                    // other value.
                    throw new ArgumentOutOfRangeException();
            }
        }

        var settings = new XmlReaderSettings();

        settings.Schemas.Add(schema);
        settings.ValidationType = ValidationType.Schema;

        settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
        settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
        // Warnings reach the handler only with this flag. The two flags above also apply schemas
        // that are inline or referenced in the document.
        settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;

        settings.ValidationEventHandler += OnValidation;

        // Rewinds the stream so the whole document is validated even after earlier reads. This
        // requires a seekable stream.
        xmlDocument.Position = 0;
        XmlReader reader = XmlReader.Create(xmlDocument, settings);

        XmlDocument document = new XmlDocument();
        document.Load(reader);

        // The lists are assigned only after Load completes. If Load throws, the method exits
        // without returning them.
        validationErrors = errors;
        validationWarnings = warnings;

        settings.ValidationEventHandler -= OnValidation;
    }
}
