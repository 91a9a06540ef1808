/*
 * Decodes eight bitmaps embedded as manifest resources, fetched through an injected
 * IResourceHelper for this object's runtime type, and returns them as an array. Nothing is cached,
 * so every read of Images opens eight new streams and builds eight new Image objects.
 */
using System.IO;
using System.Resources;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Images.ColorantSetEditorForm
{
    /// <summary>    
    ///        Resource loader class for the  resources of form 'ColorantSetEditorForm'.
    /// </summary>

    public class ColorantSetEditorFormResourceLoader
    {
        private readonly IResourceHelper resourceHelper;

        public ColorantSetEditorFormResourceLoader(IResourceHelper resourceHelper)
        {
            this.resourceHelper = resourceHelper;
        }

        /// <summary>
        /// Index i holds filei.bmp, running from file0.bmp at index 0 to file7.bmp at index 7, and
        /// callers that index the array rely on this order. Each access decodes all eight files
        /// again, so repeated reads repeat all the work.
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
                        this.Image7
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

        /// <summary>
        /// The type passed is GetType(), the runtime type of this instance, rather than a fixed
        /// typeof expression.
        /// </summary>
        private Stream GetStream(string fileName)
        {
            return resourceHelper.TryGetManifestResourceStream(GetType(), "", fileName);
        }

        /// <summary>
        /// The stream is not closed here. GDI+ needs the stream behind an Image made by FromStream
        /// to stay open for as long as that image is used.
        /// </summary>
        private static System.Drawing.Image GetImage(Stream stream)
        {
            return System.Drawing.Image.FromStream(stream);
        }
    }
}
