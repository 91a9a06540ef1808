/*
 * Shows one picture. The constructor looks up the image named by the first image-settings row in
 * ColibriImagePool, and CreateSubreport places it in an auto-sized picture box whose height
 * becomes the section height.
 */
using System.Drawing;
using XR = DevExpress.XtraReports.UI;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;

namespace Selratia.Reporting.Subreports
{
    class ImageSubreport : Subreport
    {
        private readonly Image image;
        private XR.XRPictureBox pictrueBox;

        public ImageSubreport(IBuildingBlock buildingBlock, ImageSettingsDS imageSettingsDs)
        {
            this.buildingBlock = buildingBlock;
           
            // With no settings or no pooled image, image stays null and the picture box is created
            // empty.
            if (imageSettingsDs != null && imageSettingsDs.ImageSettings.Count > 0)
            {
                IColibriImage retrCoriImage = ColibriImagePool.Instance.GetColibriImage(imageSettingsDs.ImageSettings[0].Image_OID);
                if (retrCoriImage != null)
                {
                    image = ((ColibriImageImpl)retrCoriImage).Image;
                }
            }
        }

        public override void CreateSubreport()
        {
            base.CreateSubreport();
            pictrueBox = new XR.XRPictureBox();
            pictrueBox.Image = image;
            pictrueBox.Sizing = DevExpress.XtraPrinting.ImageSizeMode.AutoSize;
            detail.Controls.Add(pictrueBox);
        }

        /// <summary>
        /// Reads the box that CreateSubreport creates, so CreateSubreport must run first.
        /// </summary>
        public override int ReportContentHeight
        {
            get
            {
                return pictrueBox.Height;
            }
        }
    }
}
