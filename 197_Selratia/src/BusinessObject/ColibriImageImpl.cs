/*
 * Wraps one row of a typed image dataset as a business object. Its properties map null columns to
 * defaults and keep the stored bytes, width, MIME type and MD5-based hash key in step with an
 * in-memory bitmap. A constructor can adopt an existing row, add a blank row to a new dataset, or
 * build a row from a picture. Building from a picture also checks the shared image pool by hash
 * key, and if a live stored copy has bytes, adopts a copy of that row and its OID. Save persists
 * the owning dataset only when the row has changed, and Delete drops the object from the pool
 * before marking the row deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using C5.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Persistence;
using Selratia.Ui.Message;

namespace Selratia.BusinessObject
{
  public class ColibriImageImpl : BOImpl, IColibriImage
  {
    private readonly ImageDS.ImageRow imageRow;
    private Bitmap image;

    public ColibriImageImpl(ImageDS.ImageRow imageRow)
    {
      this.imageRow = imageRow;
    }

    public ColibriImageImpl(Guid imageOid)
    {
      var imageDs = new ImageDS();
      // Adds a row with zero and null placeholders. The preview columns are then set null so they
      // read as absent rather than zero.
      imageRow = imageDs.Image.AddImageRow(imageOid, 0, null, 0, 0, 0, null, null, null, 0, 0, 0, 0, null);
      imageRow.SetPreviewXNull();
      imageRow.SetPreviewYNull();
      imageRow.SetPreviewWidthNull();
      imageRow.SetPreviewHeightNull();
    }

    public ColibriImageImpl(
      Image image,
      string source)
      : this(SequentialGuidCreator.NewGuid())
    {
      // Source must be set before Image, because the Image setter looks at Source to decide
      // whether to store the file's own bytes.
      Source = source;
      var bitmap = image as Bitmap;
      if (bitmap == null)
      {
        // Pictures that are not already a Bitmap are converted through the image service, so the
        // setter always receives a Bitmap.
        var imageService = ServiceLocator.ObjectFactory.Create<IImageService>();
        bitmap = imageService.CreateBitmap(image);
      }
      Image = bitmap;

      // Hashkey is available here because the Image setter has just hashed the stored bytes. The
      // pool lookup may load a row from persistence by that key.
      var existingImage = ColibriImagePool.Instance.GetColibriImage(Hashkey);
      // A pooled match is reused only when its row is not deleted and holds bytes. Otherwise the
      // newly generated row and OID stay.
      if (existingImage != null && ((ColibriImageImpl) existingImage).ImageRow.RowState != DataRowState.Deleted &&  ((ColibriImageImpl) existingImage).ImageRow.Data.Length > 0)
      {
        var imageDs = new ImageDS();
        // ImportRow copies the pooled row, with its row state, into a separate dataset, so edits
        // here do not touch the pooled object's table. The freshly generated row is abandoned.
        imageDs.Image.ImportRow( ((ColibriImageImpl) existingImage).imageRow);
        imageRow = imageDs.Image.FindByImage_OID(((IBO) existingImage).OID);
        var imageConverter = ServiceLocator.ObjectFactory.Create<IImageConverter>();
        // Re-decodes the cached bitmap from the adopted bytes so that Image matches the row now
        // held.
        image = imageConverter.ByteArrayToImage(imageRow.Data);
      }
    }

    public ColibriImageImpl(Image image):
      this(image, null)
    {
    }

    public string ImageTag
    {
      // Width reads 0 when the column is null, so a row without a width yields width="0".
      get { return "<image id=\"" + OID + "\" width=\"" + Width + "\">";}
    }

    /// <summary>
    ///   Loads the images associated with the specified owner
    /// </summary>
    /// <param name="foreignKeyOid">The object associated with the images</param>
    /// <returns></returns>
    public static IList<IColibriImage> LoadImages(Guid foreignKeyOid)
    {
      var imageDo = new ImageDO();
      var imageDs = new ImageDS();
      imageDo.GetImages(imageDs, foreignKeyOid);
      // The data object is released once the dataset is filled; the rows stay in imageDs.
      imageDo.Dispose();
      IList<IColibriImage> imageList = new List<IColibriImage>(imageDs.Image.Count);
      foreach (ImageDS.ImageRow row in imageDs.Image)
      {
        imageList.Add(new ColibriImageImpl(row));
      }

      return imageList;
    }

    /// <summary>
    ///   Gets the images of the imageBO that are related to the specified owner
    /// </summary>
    /// <param name="imageBo">the imageBO</param>
    /// <param name="oid">of the foreign owner</param>
    /// <returns></returns>
    public static IList<IColibriImage> FromImageBo(ImageBO imageBo, Guid oid)
    {
      IList<IColibriImage> imageList = new List<IColibriImage>();

      foreach (ImageDS.ImageRow row in imageBo.Image)
      {
        // An image is added once for each matching relation row, so two relations to the same
        // owner put the image in the list twice.
        foreach (ImageDS.ImageRelationRow imageRelationRow in row.GetImageRelationRows())
        {
          if (imageRelationRow.Foreign_Key_OID == oid)
          {
            imageList.Add(new ColibriImageImpl(row));
          }
        }
      }

      return imageList;
    }

    public Guid ImageOid
    {
      get { return imageRow.Image_OID; }
      set { imageRow.Image_OID = value; }
    }

    public string Hashkey
    {
      get
      {
        // The hash is computed and cached in the row only when it is missing and data exists. With
        // no data the property returns null.
        if (imageRow.IsHashkeyNull() && !imageRow.IsDataNull())
        {
          byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(imageRow.Data);
          imageRow.Hashkey = Convert.ToBase64String(hash);
        }

        return imageRow.IsHashkeyNull() ? null : imageRow.Hashkey;
      }
    }

    public int Sequence
    {
      get { return imageRow.IsSequenceNull() ? 0 : imageRow.Sequence; }
      set { imageRow.Sequence = value; }
    }

    public string MimeType
    {
      get { return imageRow.IsMimeTypeNull() ? null : imageRow.MimeType; }
      set { imageRow.MimeType = value; }
    }

    private int Width
    {
      get { return imageRow.IsWidthNull() ? 0 : imageRow.Width; }
      set { imageRow.Width = value; }
    }

    public string Source
    {
      get { return imageRow.IsSourceNull() ? null : imageRow.Source; }
      set 
        { 
          if(value == null)
            imageRow.SetSourceNull();
          else
            imageRow.Source = value;
        }
    }

    public byte[] ImageData
    {
      get { return imageRow.Data; }
    }

    public System.Drawing.Bitmap Image
    {
      get
      {
        if (image == null && imageRow != null)
        {
          // Empty data shows a warning and falls back to the embedded broken-image bitmap. If that
          // resource is missing, null is returned and the next call tries again.
          if (imageRow.Data.Length > 0)
          {
            var imageConverter = ServiceLocator.ObjectFactory.Create<IImageConverter>();
            image = imageConverter.ByteArrayToImage(imageRow.Data);
          }
          else
          {
            var messageBoxService = ServiceLocator.ObjectFactory.Create<IMessageBoxService>();
            messageBoxService?.Warning(LiteralsResx.CorruptedImage);

            Stream myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Colibri.Images.brokenImage.bmp");
            if (myStream != null)
            {
                var imageService = ServiceLocator.ObjectFactory.Create<IImageService>();
                var brokenImage = imageService.CreateBitmap(myStream);
                image = brokenImage;
            }
          }
        }

        return image;
      }
      set
      {
        image = value;

        // With no existing source file, the bitmap is stored as PNG. Otherwise the file is kept
        // byte-for-byte when the image service finds it identical to the bitmap. Any exception
        // falls back to PNG.
        if (String.IsNullOrEmpty(Source) || !File.Exists(Source))
        {
          StoreImageInDataRow(value);
        }
        else
        {
          try
          {
            var imageService = ServiceLocator.ObjectFactory.Create<IImageService>();
            var fileImage = imageService.FromFile(Source);
            if (imageService.IsDifferent(value, fileImage))
              StoreImageInDataRow(value);
            else
              StoreFileImageInDataRow(fileImage, Source);
          }
          catch (Exception)
          {
            StoreImageInDataRow(value);
          }
        }

        // The hash is recomputed from the stored bytes whenever the picture is set.
        if (!imageRow.IsDataNull())
        {
          byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(imageRow.Data);
          imageRow.Hashkey = Convert.ToBase64String(hash);
        }
      }
    }

    private void StoreFileImageInDataRow(Image fileImage, string source)
    {
      var imageService = ServiceLocator.ObjectFactory.Create<IImageService>();
      Width = imageService.GetWidth(fileImage);
      // Raw file bytes are stored, so the hash computed afterwards reflects the file content, not
      // a PNG re-encoding.
      imageRow.Data = File.ReadAllBytes(source);
      MimeType = imageService.MimeTypeFromFileName(source);
    }

    private void StoreImageInDataRow(Bitmap image)
    {
      var imageService = ServiceLocator.ObjectFactory.Create<IImageService>();
      Width = imageService.GetWidth(image);
      var imageConverter = ServiceLocator.ObjectFactory.Create<IImageConverter>();
      imageRow.Data = imageConverter.ImageToByteArrayUsingPngFormat(image);
      // The MIME type is fixed to match the PNG encoding on the line above.
      MimeType = "image/png";
    }

    public string Remarks
    {
      get { return imageRow.IsRemarksNull() ? null : imageRow.Remarks; }
      set { imageRow.Remarks = value; }
    }

    public DataSet DataSet
    {
      get { return imageRow.Table.DataSet; }
    }

    public ImageDS ImageDs
    {
      // Casting through object converts the untyped DataSet reference to the typed dataset.
      get { return (ImageDS) (object) DataSet; }
    }

    public ImageDS.ImageRow ImageRow
    {
      get { return imageRow; }
    }

    public override Guid OID
    {
      get { return imageRow.Image_OID; }
    }

    public override bool Save()
    {
      // Unchanged rows skip persistence. The method returns true in every case.
      if (RowState != DataRowState.Unchanged)
      {
        SelratiaPersistenceManager.Instance.Save(ImageDs);
      }
      return true;
    }

    #region Overrides of BOImpl

    public override bool IsNew
    {
      get { return imageRow.RowState == DataRowState.Added; }
    }

    public override DataRowState RowState
    {
      get { return imageRow.RowState; }
    }

    #endregion

    public void Delete()
    {
      // Removing from the pool first stops later lookups from returning this object once its row
      // is deleted.
      ColibriImagePool.Instance.Remove(this);
      imageRow.Delete();
    }

   }
}
