namespace Selratia.Services.Legacy.TiffImage.AdobeImageResource
{
    /// <summary>
    /// Id is typed as AdobeResourceBlockIds, but any ushort-range value still fits, since enums
    /// accept undeclared numbers.
    /// </summary>
    public interface IAdobeImageResourceBlock
    {
        /// <summary>
        /// The resource block ID
        /// </summary>
        AdobeResourceBlockIds Id { get; set; }

        /// <summary>
        /// The resource block name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The resource block raw data
        /// </summary>
        byte[] RawData { get; set; }
    }
}
