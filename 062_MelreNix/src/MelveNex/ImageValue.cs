
/*
 * Groups one stored image with its geometry and exposure-time responses and text fields; only
 * Source and Remarks are declared nullable.
 */
namespace MelreNix.MelveNex
{
    #region Image parameters

    public class ImageValue
    {
        public SendGeometryOfStoredImageRsp SendGeometryOfStoredImageRsp { get; set; }
        public System.Drawing.Image Image { get; set; }

        public SendImageExposureTimeRsp SendImageExposureTimeRsp { get; set; }
        public string ImageGeometry { get; set; }
        public string? Source { get; set; }
        public string? Remarks { get; set; }
        public int GeometryNumber { get; set; }
    }
    #endregion
}
