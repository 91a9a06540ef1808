/*
 * Resolves named images and icons for the UI, reading them from loose files in the application
 * folder or from resources embedded in the executing assembly, and serves them through one shared
 * instance. Most public getters build a resource name from the Namespace prefix, a base name and a
 * size suffix, then call GetImage. GetImage checks a weak-reference cache, and on a miss it asks
 * GetImageStream for a stream and GetImageFromStream for the decoded image. GetImageStream prefers
 * a file of the same name beside the application over the embedded copy, so such files override
 * the built-in pictures. Icon getters read .ico resources directly, without the file override or
 * the cache, and return null when the resource is absent.
 */
using DevExpress.Utils.Controls;
using DevExpress.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.WinForms.Constants;
using Selratia.Domain.WinForms.Services;

namespace Selratia.Images
{
	/// <summary>
	/// The private constructor together with Instance makes this a process-wide singleton, so all
	/// caches and resource lookups live in that one object.
	/// </summary>
	public class ImageLoader
	{
		/// <summary>
		/// Prefix of every embedded resource name used here. GetImageStream drops everything up to
		/// the last dot of a name when it probes for loose files.
		/// </summary>
		private const string Namespace = "Colibri.Images.";
		/// <summary>
		/// Size suffixes added to base names, so the toolbar and menu variants of one picture
		/// differ only in the suffix, for example connect_32 and connect_24.
		/// </summary>
		private const string ToolbarSize = "32";
		private const string MenuSize = "24";
		/// <summary>
		/// Assigned once by Instance under the type lock and never replaced.
		/// </summary>
		private static ImageLoader instance;

		private readonly Assembly thisAssembly;
		private readonly ISet<string> resourceNames;
		private readonly Dictionary<string, WeakReference<Image>> imageCache;
		private readonly IVersionHelper versionHelper;

		private ImageLoader()
		{
			thisAssembly = Assembly.GetExecutingAssembly();
			// Resource names are read once into a set, so each lookup in GetImageStream is a hash
			// probe. The default string comparer is ordinal, so matches are case-sensitive.
			resourceNames = new HashSet<string>(thisAssembly.GetManifestResourceNames());
			// Values are weak references, so a cached image can be collected once no caller holds
			// it. GetImage then reloads it on the next request.
			imageCache = new Dictionary<string, WeakReference<Image>>();
			// Null when no object factory is configured; GetColibriBackgroundImage then skips the
			// version watermark.
			versionHelper = ServiceLocator.ObjectFactory?.Create<IVersionHelper>();
		}

		public static ImageLoader Instance
		{
			get
			{
				// Double-checked locking. The outer test skips the lock once the instance exists.
				// The inner test stops two threads that both saw null from building two loaders.
				if (instance == null)
				{
					lock (typeof(ImageLoader))
					{
						if (instance == null)
						{
							instance = new ImageLoader();
						}
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Returns an open stream for the name, or null when neither a loose file nor an embedded
		/// resource matches. The caller owns the stream.
		/// </summary>
		private Stream? GetImageStream(string nameWithoutExtension)
		{
			// Try first with a file of that name in the application folder.
			// Example: file "o_catalog_16.png" is imported by "Colibri.Images.o_catalog_16".
			int index = nameWithoutExtension.LastIndexOf('.');
			// LastIndexOf returns -1 when the name has no dot, so Substring(0) keeps the whole
			// name. For Namespace + "connect_24" only connect_24 remains, which gives
			// ApplicationPath\connect_24.
			string extensionlessFileName = ColibriPaths.Instance.ApplicationPath + "\\" + nameWithoutExtension.Substring(index + 1);
			// Loose files are probed in the order png, jpg, jpeg, bmp, gif, and the first hit
			// wins. FileShare.Read lets other readers open the same file meanwhile.
			if (File.Exists(extensionlessFileName + ".png"))
			{
				return new FileStream(extensionlessFileName + ".png", FileMode.Open, FileAccess.Read, FileShare.Read);
			}
			else if (File.Exists(extensionlessFileName + ".jpg"))
			{
				return new FileStream(extensionlessFileName + ".jpg", FileMode.Open, FileAccess.Read, FileShare.Read);
			}
			else if (File.Exists(extensionlessFileName + ".jpeg"))
			{
				return new FileStream(extensionlessFileName + ".jpeg", FileMode.Open, FileAccess.Read, FileShare.Read);
			}
			else if (File.Exists(extensionlessFileName + ".bmp"))
			{
				return new FileStream(extensionlessFileName + ".bmp", FileMode.Open, FileAccess.Read, FileShare.Read);
			}
			else if (File.Exists(extensionlessFileName + ".gif"))
			{
				return new FileStream(extensionlessFileName + ".gif", FileMode.Open, FileAccess.Read, FileShare.Read);
			}

			// Embedded resources are checked only when no loose file exists. The exact name is
			// tried first, so a name that already carries its extension also resolves, and then
			// the same extensions in the same order.
			if (resourceNames.Contains(nameWithoutExtension))
			{
				return thisAssembly.GetManifestResourceStream(nameWithoutExtension);
			}
			else if (resourceNames.Contains(nameWithoutExtension + ".png"))
			{
				return thisAssembly.GetManifestResourceStream(nameWithoutExtension + ".png");
			}
			else if (resourceNames.Contains(nameWithoutExtension + ".jpg"))
			{
				return thisAssembly.GetManifestResourceStream(nameWithoutExtension + ".jpg");
			}
			else if (resourceNames.Contains(nameWithoutExtension + ".jpeg"))
			{
				return thisAssembly.GetManifestResourceStream(nameWithoutExtension + ".jpeg");
			}
			else if (resourceNames.Contains(nameWithoutExtension + ".bmp"))
			{
				return thisAssembly.GetManifestResourceStream(nameWithoutExtension + ".bmp");
			}
			else if (resourceNames.Contains(nameWithoutExtension + ".gif"))
			{
				return thisAssembly.GetManifestResourceStream(nameWithoutExtension + ".gif");
			}

			// Null is handed back unchanged. GetImage, the splash getters and the print logo
			// fallback pass it straight to Image.FromStream.
			return null;
		}

		/// <summary>
		/// Images whose pixel format has an alpha channel are returned as decoded. All others are
		/// replaced by the result of ImageHelper.MakeTransparent.
		/// </summary>
		private static Image GetImageFromStream(Stream? stream)
		{
			Image image = Image.FromStream(stream);
			if (!Image.IsAlphaPixelFormat(image.PixelFormat))
			{
				image = ImageHelper.MakeTransparent(image);
			}

			return image;
		}

		/// <summary>
		/// Holding the lock across the load keeps two threads from decoding the same name at once.
		/// It also serializes loads of different names.
		/// </summary>
		private Image GetImage(string nameWithoutExtension)
		{
			lock (imageCache)
			{
				// Both tests are needed, because an entry can remain in the dictionary after its
				// image has been collected.
				if (imageCache.TryGetValue(nameWithoutExtension, out WeakReference<Image> refImage) && refImage.TryGetTarget(out Image image))
				{
					return image;
				}

				Image newImage = GetImageFromStream(GetImageStream(nameWithoutExtension));
				// A dead entry is overwritten with the new image. Every caller gets this same
				// instance while it stays alive, so the image is shared.
				imageCache[nameWithoutExtension] = new WeakReference<Image>(newImage);

				return newImage;
			}
		}


		public Icon GetColibriMainWindowIcon()
		{
			// Reads the resource by its full name, skipping the file override and the cache. The
			// Icon is built before the stream is closed, and null comes back if the resource is
			// missing.
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.colibri32.ico");
			if (stream != null)
			{
				Icon icon = new Icon(stream);
				stream.Close();
				return icon;
			}
			return null;

		}

		public Bitmap GetColibriSplashImage()
		{
			Stream stream = GetImageStream("Colibri.Images.colibri-platform");
			// Copying into a new Bitmap detaches the result from the stream, because GDI+ needs an
			// image's source stream to stay open for that image's lifetime. This copy is what
			// makes the Close below possible.
			Bitmap image = new Bitmap(System.Drawing.Image.FromStream(stream));
			stream.Close();
			return image;
		}

		public Image GetColibriSplashSquareImage()
		{
			// Uses the same name as GetColibriSplashImage but goes through the cache. The result
			// is therefore shared and has passed the alpha handling in GetImageFromStream.
			return GetImage("Colibri.Images.colibri-platform");
		}

		public Bitmap GetEMeasSplashImage()
		{
			Stream stream = GetImageStream("Colibri.Images.ColibriEmeasSplash");
			Bitmap image = new Bitmap(System.Drawing.Image.FromStream(stream));
			stream.Close();
			return image;
		}

		public Bitmap GetColibriBackgroundImage()
		{
			Bitmap background;
			// A background file at FILES.BACKGROUND_IMG_FILE, if one exists, replaces the built-in
			// picture.
			if (File.Exists(FILES.BACKGROUND_IMG_FILE))
			{
				background = new Bitmap(FILES.BACKGROUND_IMG_FILE);
				// A Bitmap opened from a path keeps that file locked while it lives. Drawing into
				// a copy means later drawing never writes to the file-backed bitmap.
				background = new Bitmap(background);
			}
			else
			{
				// Even this fallback goes through GetImageStream, so a loose background file in
				// the application folder still wins over the embedded one.
				Stream stream = GetImageStream("Colibri.Images.background");
				background = new Bitmap(Image.FromStream(stream));
				stream.Close();
			}

			// non-release versions we draw version name over the backgroud image.
			VersionType versionType = versionHelper?.VersionType;
			// The label is skipped when there is no version helper, or when VersionType is the
			// very Release instance. The test compares references, not values.
			if (versionType != null && !ReferenceEquals(versionType, VersionType.Release))
			{
				// The text is first drawn onto a 500 by 80 ARGB strip and only then placed, so it
				// can be rotated as one piece.
				Bitmap overlay = new Bitmap(500, 80, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				Graphics g1 = Graphics.FromImage(overlay);
				g1.Clear(Color.White);
				// The font size drops one point per character of the label, from 50 down to a
				// floor of 18. A 4-character label gets 46, and any label of 32 or more characters
				// gets 18.
				Font font = new Font("Arial", Math.Max(18, 50 - versionType.VersionTypeString.Length), FontStyle.Bold);
				SolidBrush brush = new SolidBrush(Color.FromArgb(versionType.VersionTypeColor.A, versionType.VersionTypeColor.R,
					versionType.VersionTypeColor.G, versionType.VersionTypeColor.B));
				g1.DrawString(versionType.VersionTypeString, font, brush, 0, 0);
				// MakeTransparent with no arguments keys out the colour of the lower-left pixel,
				// which is normally the white fill. That leaves mainly the text opaque.
				overlay.MakeTransparent();
				Graphics g2 = Graphics.FromImage(background);
				// Because y grows downward, a rotation of -30 degrees tilts the label up to the
				// right. The offset (-150, 400) is measured in the rotated coordinates.
				g2.RotateTransform(-30);
				g2.DrawImage(overlay, -150, 400, overlay.Width, overlay.Height);
			}

			// when background image is drawn over other stuff i.e. Quick Notes.
			if (File.Exists(FILES.QUICK_NOTES_IMG_FILE))
			{
				// The quick-notes file is drawn after the version label, so it lies on top of it.
				// It is placed at (12, 30) at its own size, after its lower-left pixel colour is
				// made transparent.
				Bitmap drawnImage = new Bitmap(FILES.QUICK_NOTES_IMG_FILE);
				drawnImage.MakeTransparent();
				Graphics g2 = Graphics.FromImage(background);
				g2.DrawImage(drawnImage, 12, 30, drawnImage.Width, drawnImage.Height);
			}
			// A new composite is built on every call. Nothing here goes into the cache.
			return background;
		}

		public Image GetLoginImage()
		{
			return GetImage("Colibri.Images.loginscreen");
		}

		public Image GetColibriPrintLogoImage()
		{
			// GetExistingFileName receives the application folder and printlogo.jpg. Its result is
			// used only if that path exists on disk.
			string fileName = ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.ApplicationPath, "printlogo.jpg");
			Image image;
			if (File.Exists(fileName))
			{
				image = Image.FromFile(fileName);
			}
			else
			{
				// This fallback bypasses the cache and the alpha handling, so each call decodes a
				// new image.
				image = Image.FromStream(GetImageStream("Colibri.Images.printlogo"));
			}
			return image;
		}


		public Image GetConnectMenuImage()
		{
			// The full name goes through GetImage. A loose connect_24 file in the application
			// folder therefore overrides the embedded resource.
			return GetImage($"{Namespace}connect_{MenuSize}");
		}

		public Image GetConnectToolbarImage()
		{
			return GetImage($"{Namespace}connect_{ToolbarSize}");
		}

		public Image GetNewRecipeMenuImage()
		{
			return GetImage($"{Namespace}colormatch_{MenuSize}");
		}

		public Image GetNewRecipeToolbarImage()
		{
			return GetImage($"{Namespace}colormatch_{ToolbarSize}");
		}

		public Image GetSearchRecipeMenuImage()
		{
			return GetImage($"{Namespace}searchrecipe_{MenuSize}");
		}

		public Image GetSearchRecipeToolbarImage()
		{
			return GetImage($"{Namespace}searchrecipe_{ToolbarSize}");
		}

		public Icon GetSearchRecipeIcon()
		{
			// Getters of this form create a new Icon on each call and return null when the
			// resource is missing.
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.searchrecipe_32.ico");
			if (stream != null)
			{
				return new Icon(stream);
			}
			return null;
		}

		public Image GetTintingMenuImage()
		{
			return GetImage($"{Namespace}tinting_{MenuSize}");
		}

		public Image GetTintingToolbarImage()
		{
			return GetImage($"{Namespace}tinting_{ToolbarSize}");
		}

		public Image GetShortcutMenuImage()
		{
			return GetImage($"{Namespace}shortcut_{MenuSize}");
		}

		public Icon GetShortcutIcon()
		{
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.shortcut_32.ico");
			if (stream != null)
			{
				return new Icon(stream);
			}
			return null;
		}

		public Image GetCorrectMenuImage()
		{
			return GetImage($"{Namespace}correctrecipe_{MenuSize}");
		}

		public Image GetCorrectToolbarImage()
		{
			return GetImage($"{Namespace}correctrecipe_{ToolbarSize}");
		}

		public Image GetEditBackingsMenuImage()
		{
			return GetImage($"{Namespace}backing_{MenuSize}");
		}

		public Image GetEditBackingsToolbarImage()
		{
			return GetImage($"{Namespace}backing_{ToolbarSize}");
		}

		public Image GetBrowseWorkingDbMenuImage()
		{
			return GetImage($"{Namespace}db1_{MenuSize}");
		}

		public Image GetBrowseWorkingDbToolbarImage()
		{
			return GetImage($"{Namespace}db1_{ToolbarSize}");
		}

		public Image GetColorantSetEditorMenuImage()
		{
			return GetImage($"{Namespace}seteditor_{MenuSize}");
		}

		public Image GetColorantSetEditorToolbarImage()
		{
			return GetImage($"{Namespace}seteditor_{ToolbarSize}");
		}

		public Image GetCatalogAdminMenuImage()
		{
			return GetImage($"{Namespace}catalog_{MenuSize}");
		}

		public Image GetCatalogAdminToolbarImage()
		{
			return GetImage($"{Namespace}catalog_{ToolbarSize}");
		}

		public Image GetStandardAdminMenuImage()
		{
			return GetImage($"{Namespace}standard_{MenuSize}");
		}

		public Image GetStandardAdminToolbarImage()
		{
			return GetImage($"{Namespace}standard_{ToolbarSize}");
		}

		public Icon GetExportIcon()
		{
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.export.ico");
			if (stream != null)
			{
				return new Icon(stream);
			}
			return null;
		}

		public Image GetExportMenuImage()
		{
			return GetImage($"{Namespace}export_{MenuSize}");
		}

		public Icon GetCustomPropertiesIcon()
		{
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.customproperties.ico");
			if (stream != null)
			{
				return new Icon(stream);
			}
			return null;
		}

		public Image GetCustomPropertiesMenuImage()
		{
			return GetImage($"{Namespace}customproperties_{MenuSize}");
		}
		public Icon GetBrowseWorkingDbMenuIcon()
		{
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.db1_32.ico");
			if (stream != null)
			{
				return new Icon(stream);
			}
			return null;
		}

		/// <summary>
		/// Tree icons come in 16-pixel pairs. Each Open getter loads the o_ variant and each Closed
		/// getter the c_ variant, both as cached images rather than Icon objects.
		/// </summary>
		public Image GetCatalogOpenIcon()
		{
			return GetImage($"{Namespace}o_catalog_16");
		}

		public Image GetCatalogClosedIcon()
		{
			return GetImage($"{Namespace}c_catalog_16");
		}

		public Image GetBackingOpenIcon()
		{
			return GetImage($"{Namespace}o_backing_16");
		}

		public Image GetBackingClosedIcon()
		{
			return GetImage($"{Namespace}c_backing_16");
		}

		public Image GetRecipeOpenIcon()
		{
			return GetImage($"{Namespace}o_recipe_16");
		}

		public Image GetRecipeClosedIcon()
		{
			return GetImage($"{Namespace}c_recipe_16");
		}

		public Image GetTemplateOpenIcon()
		{
			return GetImage($"{Namespace}o_template_16");
		}

		public Image GetTemplateClosedIcon()
		{
			return GetImage($"{Namespace}c_template_16");
		}

		public Image GetColorantSetOpenIcon()
		{
			return GetImage($"{Namespace}o_colorantset_16");
		}

		public Image GetColorantSetClosedIcon()
		{
			return GetImage($"{Namespace}c_colorantset_16");
		}

		public Image GetStandardOpenIcon()
		{
			return GetImage($"{Namespace}o_standard_16");
		}

		public Image GetStandardClosedIcon()
		{
			return GetImage($"{Namespace}c_standard_16");
		}

		public Image GetCanOpenIcon()
		{
			return GetImage($"{Namespace}o_can_16");
		}

		public Image GetCanClosedIcon()
		{
			return GetImage($"{Namespace}c_can_16");
		}

		public Image GetProductionDataOpenIcon()
		{
			return GetImage($"{Namespace}o_production_job_16");
		}

		public Image GetProductionDataClosedIcon()
		{
			return GetImage($"{Namespace}c_production_job_16");
		}

		public Image GetQcMethodOpenIcon()
		{
			return GetImage($"{Namespace}o_quality_control_16");
		}

		public Image GetQcMethodClosedIcon()
		{
			return GetImage($"{Namespace}c_quality_control_16");
		}

		public Image GetQcJobOpenIcon()
		{
			return GetImage($"{Namespace}o_quality_control_job_16");
		}

		public Image GetQcJobClosedIcon()
		{
			return GetImage($"{Namespace}c_quality_control_job_16");
		}

		public Image GetBrandOpenIcon()
		{
			return GetImage($"{Namespace}o_brand_16");
		}

		public Image GetBrandClosedIcon()
		{
			return GetImage($"{Namespace}c_brand_16");
		}

		public Image GetStandardTemplateOpenIcon()
		{
			return GetImage($"{Namespace}o_standard_template_16");
		}

		public Image GetStandardTemplateClosedIcon()
		{
			return GetImage($"{Namespace}c_standard_template_16");
		}

		public Image GetReportTemplateOpenIcon()
		{
			return GetImage($"{Namespace}o_report_template_16");
		}

		public Image GetReportTemplateClosedIcon()
		{
			return GetImage($"{Namespace}c_report_template_16");
		}

		public Image GetProductTemplateOpenIcon()
		{
			return GetImage($"{Namespace}o_product_template_16");
		}

		public Image GetProductTemplateClosedIcon()
		{
			return GetImage($"{Namespace}c_product_template_16");
		}

		public Icon GetSpectrometerIcon()
		{
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.spectrometer.ico");
			if (stream != null)
			{
				Icon icon = new Icon(stream);
				// Same pattern as GetColibriMainWindowIcon: the stream is closed once the Icon has
				// been built from it.
				stream.Close();
				return icon;
			}
			return null;
		}

		/// <summary>
		/// Prepends Namespace, so callers pass the bare resource name with its .ico extension.
		/// Unlike GetImage there is no file override and no cache, and a missing resource yields
		/// null.
		/// </summary>
		private Icon GetIcon(string embeddedResourceName)
		{
			Stream stream = thisAssembly.GetManifestResourceStream(Namespace + embeddedResourceName);
			if (stream == null)
			{
				return null;
			}
			return new Icon(stream);
		}

		public Icon GetCatalogIcon()
		{
			return GetIcon($"catalog_{ToolbarSize}.ico");
		}

		public Icon GetBackingIcon()
		{
			return GetIcon($"backing_{ToolbarSize}.ico");
		}

		public Icon GetRecipeIcon()
		{
			return GetIcon($"recipe_{ToolbarSize}.ico");
		}

		public Icon GetTemplateIcon()
		{
			return GetIcon($"template_{ToolbarSize}.ico");
		}

		public Icon GetColorantSetIcon()
		{
			// Uses the seteditor resource, the same base name as the colorant set editor menu and
			// toolbar images.
			return GetIcon($"seteditor_{ToolbarSize}.ico");
		}

		public Icon GetStandardIcon()
		{
			return GetIcon($"standard_{ToolbarSize}.ico");
		}

		public Icon GetTintingIcon()
		{
			return GetIcon($"tinting_{ToolbarSize}.ico");
		}

		public Image GetSavedRecipeImage()
		{
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.saved_recipe_16.ico");
			if (stream != null)
			{
				// The .ico is turned into a Bitmap so it can be used where an Image is expected.
				return new Icon(stream).ToBitmap();
			}
			return null;
		}

		public Icon GetPrinterIcon()
		{
			return GetIcon("printer.ico");
		}

		public Icon GetEMeasNotConnectedIcon()
		{
			return GetIcon("eMeasNotConnected.ico");
		}

		public Icon GetEMeasConnectedIcon()
		{
			return GetIcon("eMeasConnected.ico");
		}

		public Icon GetReportTemplateIcon()
		{
			// Builds an icon through a native icon handle from the cached closed report template
			// image. The cast requires that image to be a Bitmap, otherwise it throws
			// InvalidCastException.
			return Icon.FromHandle(((Bitmap)GetReportTemplateClosedIcon()).GetHicon());
		}

		public Icon GetColormatchIcon()
		{
			return GetIcon($"colormatch_{ToolbarSize}.ico");
		}

		public Image GetAdministrationMenuImage()
		{
			return GetImage($"{Namespace}administration_{MenuSize}");
		}

		public Image GetAdministrationToolbarImage()
		{
			return GetImage($"{Namespace}administration_{ToolbarSize}");
		}

		public Icon GetAdministrationIcon()
		{
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.administration_32.ico");
			if (stream != null)
			{
				return new Icon(stream);
			}
			return null;
		}

		public Image GetAdministrationImage()
		{
			return GetImage($"{Namespace}administration-hdg");
		}

		public Image GetQcOpenMenuImage()
		{
			return GetImage($"{Namespace}quality_control_open_{MenuSize}");
		}

		public Image GetQcOpenToolbarImage()
		{
			return GetImage($"{Namespace}quality_control_open_{ToolbarSize}");
		}

		public Image GetQcMenuImage()
		{
			return GetImage($"{Namespace}quality_control_single_{MenuSize}");
		}

		public Image GetQcToolbarImage()
		{
			return GetImage($"{Namespace}quality_control_single_{ToolbarSize}");
		}

		public Icon GetQualityControlIcon()
		{
			Stream stream = thisAssembly.GetManifestResourceStream("Colibri.Images.quality_control_single_32.ico");
			if (stream != null)
			{
				return new Icon(stream);
			}
			return null;
		}

		public Image GetBatchCalculationMenuImage()
		{
			return GetImage($"{Namespace}batch_recipe_calculation_{MenuSize}");
		}

		public Image GetBatchCalculationToolbarImage()
		{
			return GetImage($"{Namespace}batch_recipe_calculation_{ToolbarSize}");
		}

		public Icon GetBatchCalculationIcon()
		{
			return GetIcon("batch_recipe_calculation_32.ico");
		}

		public Image GetLockImage()
		{
			return GetImage($"{Namespace}lock");
		}

		public Image GetLock2Image()
		{
			return GetImage($"{Namespace}lock2");
		}

		public Image GetUnLockImage()
		{
			return GetImage($"{Namespace}unlock");
		}

		public Image GetLockDisabledImage()
		{
			return GetImage($"{Namespace}lockDisabled");
		}

		public Image GetDeleteImage()
		{
			return GetImage($"{Namespace}delete");
		}

		public Image GetHandImage()
		{
			return GetImage($"{Namespace}hand20");
		}

		public Icon GetInstrumentsIcon()
		{
			return GetIcon("instruments_32.ico");
		}

		public Icon GetWlanIcon()
		{
			// The wlan_32 image is fitted into a 32-pixel square with its proportions kept.
			return MakeIcon(GetImage($"{Namespace}wlan_32"), 32, true);
		}

		public Image GetSampleUndefinedStatus()
		{
			// The undefined status is stored under a name with a dash where the other names have a
			// status word; GetJobUndefinedStatus follows the same scheme.
			return GetImage($"{Namespace}sample_status_-_16");
		}

		public Image GetSampleApprovedStatus()
		{
			return GetImage($"{Namespace}sample_status_approved_16");
		}

		public Image GetSampleDevelopmentStatus()
		{
			return GetImage($"{Namespace}sample_status_development_16");
		}

		public Image GetSampleExpiredStatus()
		{
			return GetImage($"{Namespace}sample_status_expired_16");
		}

		public Image GetSampleHistorizedStatus()
		{
			return GetImage($"{Namespace}sample_status_historized_16");
		}

		public Image GetSampleArchivedStatus()
		{
			return GetImage($"{Namespace}sample_status_archived_16");
		}

		public Image GetRecipeTypeDevelopment()
		{
			return GetImage($"{Namespace}recipe_type_development_16");
		}

		public Image GetRecipeTypeMaster()
		{
			return GetImage($"{Namespace}recipe_type_master_16");
		}

		public Image GetRecipeTypeProduced()
		{
			return GetImage($"{Namespace}recipe_type_produced_16");
		}

		public Image GetRecipeTypeInProduction()
		{
			return GetImage($"{Namespace}recipe_type_inproduction_16");
		}

		public Image GetClockBefore()
		{
			return GetImage($"{Namespace}alarm-clock-minus");
		}

		public Image GetClockAfter()
		{
			return GetImage($"{Namespace}alarm-clock-plus");
		}

		public Image GetJobUndefinedStatus()
		{
			return GetImage($"{Namespace}job_status_-_16");
		}

		public Image GetJobArchivedStatus()
		{
			return GetImage($"{Namespace}job_status_archived_16");
		}

		public Image GetJobCompletedStatus()
		{
			return GetImage($"{Namespace}job_status_completed_16");
		}

		public Image GetJobCreationStatus()
		{
			return GetImage($"{Namespace}job_status_creation_16");
		}

		public Image GetJobInProgressStatus()
		{
			return GetImage($"{Namespace}job_status_in_progress_16");
		}

		/// <summary>
		/// The 128 variants load separate, larger resources for the same job statuses and are
		/// cached under their own names.
		/// </summary>
		public Image GetJobUndefinedStatus128()
		{
			return GetImage($"{Namespace}job_status_-_128");
		}

		public Image GetJobArchivedStatus128()
		{
			return GetImage($"{Namespace}job_status_archived_128");
		}

		public Image GetJobCompletedStatus128()
		{
			return GetImage($"{Namespace}job_status_completed_128");
		}

		public Image GetJobCreationStatus128()
		{
			return GetImage($"{Namespace}job_status_creation_128");
		}

		public Image GetJobInProgressStatus128()
		{
			return GetImage($"{Namespace}job_status_in_progress_128");
		}

		public Image GetStatisticsImage()
		{
			return GetImage($"{Namespace}statistics_16");
		}

		public Image GetPassedPassed()
		{
			return GetImage($"{Namespace}PassedPassed");
		}

		public Image GetPassedBorderline()
		{
			return GetImage($"{Namespace}PassedBorderline");
		}

		public Image GetPassedFailed()
		{
			return GetImage($"{Namespace}PassedFailed");
		}

		public Icon GetProductTemplateIcon()
		{
			return GetIcon("producttemplate_32.ico");
		}

		public Image GetProductTemplateMenuImage()
		{
			// Spells out 24 instead of using MenuSize, which yields the same name pattern as the
			// other menu images.
			return GetImage($"{Namespace}producttemplate_24");
		}



		/// <summary>
		/// Draws img centred into a new size by size bitmap and wraps that bitmap's icon handle as
		/// an Icon. When aspect is kept, the longer side fills the square and the shorter side is
		/// scaled and centred.
		/// </summary>
		private static Icon MakeIcon(Image img, int size, bool keepAspectRatio)
		{
			Bitmap square = new Bitmap(size, size);
			Graphics g = Graphics.FromImage(square);

			int x, y, w, h;   // dimensions for new image

			// A square source, or keepAspectRatio set to false, fills the whole square and
			// stretches the image if needed.
			if (!keepAspectRatio || img.Height == img.Width)
			{
				// just fill the square
				x = y = 0;  // set x and y to 0
				w = h = size;  // set width and height to size
			}
			else
			{
				// work out the aspect ratio
				float ratio = (float)img.Width / (float)img.Height;

				// set dimension of the smallest side
				// to 'size' and scale the other one

				if (ratio > 1) // width larger than height
				{
					w = size;
					// Casts truncate. A 64 by 32 image at size 32 has ratio 2, so w = 32, h = 16
					// and y = (32 - 16) / 2 = 8.
					h = (int)(size / ratio);
					x = 0;
					y = (size - h) / 2;   // center the image
				}
				else //height larger than width
				{
					// A 20 by 40 image at size 32 has ratio 0.5, so w = 16, h = 32 and x = (32 -
					// 16) / 2 = 8.
					w = (int)(size * ratio);
					h = size;
					y = 0;
					x = (size - w) / 2;  // center the image
				}
			}

			// Draw image with new width and height
			// on the square bitmap.
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			// The parts of the square the image does not cover stay transparent, since a new
			// Bitmap(size, size) is 32-bit ARGB and starts out fully transparent.
			g.DrawImage(img, x, y, w, h);
			g.Flush();
			// GetHicon creates a native icon from the square, and Icon.FromHandle wraps that
			// handle.
			return Icon.FromHandle(square.GetHicon());
		}
	}
}
