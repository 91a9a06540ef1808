/*
 * Shows an artwork's measurement point image in a form whose icon is fixed and whose title follows
 * the artwork name. It also exposes the image view's sample labels and can filter them to one
 * sample.
 */
using System.ComponentModel;
using System.Linq;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using DevExpress;
using Selratia.Images;
using DevExpress.Skins;

namespace Selratia.Spectrometer.Legacy.UI
{
    public partial class MeasurementPointViewerForm: RootForm2
    {
        public MeasurementPointViewerForm()
        {
            InitializeComponent();

            // Set image
            Icon = ImageLoader.Instance.GetEMeasConnectedIcon();
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IArtwork Artwork
        {
            get { return measurementPointImageView.Artwork; }
            set
            {
                measurementPointImageView.Artwork = value;
                // The window title is taken from the artwork name each time the artwork is set.
                Text = value.Name;
            }
        }
        public System.Collections.Generic.IEnumerable<SampleLabel> AllSampleLabels
        {
            get { return measurementPointImageView.AllSampleLabels; }
        }
        public System.Collections.Generic.IEnumerable<SampleLabel> GetSampleLabels(System.Guid sampleOid)
        {
            // Keeps labels whose point belongs to the given sample. ToList runs the filter once,
            // so a later change to the view's labels does not change the result.
            return AllSampleLabels.Where(sampleLabel => sampleLabel.MeasurementPoint.ArtworkSample.SampleOID == sampleOid).ToList();
        }
    }
}
