namespace Selratia.Domain.Interfaces.Services
{
    /// <summary>
    /// Shortens decimal numbers written inside an XML string and returns the changed XML.
    /// </summary>
    public interface IXmlDecimalNumberClip
    {
        /// <summary>
        /// Clip decimals of the given xml string.
        /// </summary>
        /// <param name="xml">Xml string</param>
        /// <returns>Xml with clipped decimals</returns>
        string ClipDecimalsOfXml(string xml);
    }
}
