/*
 * Decodes ten bitmaps embedded as manifest resources, fetched through the IResourceHelper given to
 * the constructor, and returns them in one array. The helper is the only state held, and every
 * read of Images opens ten fresh streams and creates ten new Image objects.
 */
using System.IO;
using System.Resources;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Images.EditCalibrationSamplesForm
{
    /// <summary>    
    ///        Resource loader class for the  resources of form 'EditCalibrationSamplesForm'.
    /// </summary>

    public class EditCalibrationSamplesFormResourceLoader
    {
        private readonly IResourceHelper resourceHelper;

        public EditCalibrationSamplesFormResourceLoader(IResourceHelper resourceHelper)
        {
            this.resourceHelper = resourceHelper;
        }

        /// <summary>
        /// Position i of the array holds filei.bmp, from file0.bmp at index 0 to file9.bmp at index
        /// 9, and code that indexes the array depends on this order. The array and its images are
        /// new on each access, so reading the property twice decodes all ten files twice.
        /// </summary>
        public System.Drawing.Image[] Images
        {
            get
            {
                return new System.Drawing.Image[] {
                        this.Image0, 
                        this.Image1, 
                        this.Image2, 
                        this.Image3, 
                        this.Image4, 
                        this.Image5, 
                        this.Image6, 
                        this.Image7, 
                        this.Image8, 
                        this.Image9
                };
            }
        }

        private System.Drawing.Image Image0
        {
            get
            {
                return GetImage(GetStream("file0.bmp"));
            }
        }

        private System.Drawing.Image Image1
        {
            get
            {
                return GetImage(GetStream("file1.bmp"));
            }
        }

        private System.Drawing.Image Image2
        {
            get
            {
                return GetImage(GetStream("file2.bmp"));
            }
        }

        private System.Drawing.Image Image3
        {
            get
            {
                return GetImage(GetStream("file3.bmp"));
            }
        }

        private System.Drawing.Image Image4
        {
            get
            {
                return GetImage(GetStream("file4.bmp"));
            }
        }

        private System.Drawing.Image Image5
        {
            get
            {
                return GetImage(GetStream("file5.bmp"));
            }
        }

        private System.Drawing.Image Image6
        {
            get
            {
                return GetImage(GetStream("file6.bmp"));
            }
        }

        private System.Drawing.Image Image7
        {
            get
            {
                return GetImage(GetStream("file7.bmp"));
            }
        }

        private System.Drawing.Image Image8
        {
            get
            {
                return GetImage(GetStream("file8.bmp"));
            }
        }

        private System.Drawing.Image Image9
        {
            get
            {
                return GetImage(GetStream("file9.bmp"));
            }
        }

        /// <summary>
        /// Resources are requested for GetType(), the runtime type of this instance, together with
        /// the file name of the single bitmap.
        /// </summary>
        private Stream GetStream(string fileName)
        {
            return resourceHelper.TryGetManifestResourceStream(GetType(), "", fileName);
        }

        /// <summary>
        /// The stream is left open here because GDI+ needs the source stream of an Image built by
        /// FromStream for the whole lifetime of that image.
        /// </summary>
        private static System.Drawing.Image GetImage(Stream stream)
        {
            return System.Drawing.Image.FromStream(stream);
        }
    }
}
