using System.Collections.Generic;
using System.IO;
using System.Xml.Schema;

namespace Selratia.Domain.Interfaces.Services
{
    /// <summary>
    /// Validates if a given xml file contains valid data according to a given XML schema definition.
    /// </summary>
    public interface IXmlValidator
    {
        /// <summary>
        /// Validate the given XML files with the given schema
        /// </summary>
        /// <param name="schema">XSD</param>
        /// <param name="xmlDocument">XML document</param>
        /// <param name="validationErrors">List of validation errors</param>
        /// <param name="validationWarnings">List of validation warnings</param>
        void Validate(XmlSchema schema, Stream xmlDocument, out IList<string> validationErrors, out IList<string> validationWarnings);
    }
}
