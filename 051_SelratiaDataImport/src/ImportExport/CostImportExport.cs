/*
 * Holds the ColorantSetDS that both CostImport and CostExport require to be non-null before they
 * run, and supplies the XSLT stream they share. The stream comes from xslt\ImportCost.xslt under
 * the application path when that file exists, and otherwise from an embedded resource.
 */
using System.IO;
using System.Resources;
using System.Drawing.Imaging;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.XSLT;
using Selratia.DataLayer;
using Selratia.DataImport.Xslt;
using Selratia.Domain.WinForms.Services;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Images;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;

namespace Selratia.DataImport.ImportExport
{
	/// <summary>
	/// Import and export class.
	/// </summary>
	public class CostImportExport
	{
		/// <summary>
		/// The importedOrExportedColorantSetDS.
		/// </summary>
		protected ColorantSetDS colorantSetDS;
      /// <summary>
		/// Gets or sets the
      /// <see cref="ColorantSetDS"/> property.
      /// </summary>
      /// <value>The ingredientCost dataset.</value>
      public ColorantSetDS ColorantSetDS
      {
         get { return this.colorantSetDS; }
         set { this.colorantSetDS = value; }
      }

	}
		
	internal class CostImportExportXsl
	{
		internal static Stream GetXsltStream()
		{
			string homeDir = ColibriPaths.Instance.ApplicationPath;
			string xslFileName = homeDir + "\\xslt\\ImportCost.xslt";
			
			Stream stream = null;

			if(File.Exists(xslFileName))
			{
				// The whole file is read into memory, so no file handle stays open while the
				// transformer reads the stream.
				stream = new MemoryStream(File.ReadAllBytes(xslFileName));
			}
			
			if(stream == null)
			{
				// Without the file on disk, the built-in resource stream is used, so this method
				// never returns null unless that resource does.
				stream = XmlPrettyPrintResource.Resource;
			}

			return stream;
		}
	}
}
