/*
 * Holds images in the image dataset and links each one to an owning row through a separate
 * relation table. AddImage with a raw image converts it to PNG bytes, records its width, height
 * and pixel format, and adds a relation row only when a non-empty foreign key is given. The
 * colibri-image overloads derive that key and the table name from a data row, then call the raw
 * overload. Images added without an owner can be linked afterwards with AddForeignKeyToAllImages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using Selratia.Biz.Datasets;
using C5.Interfaces;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework;

namespace Selratia.BusinessObject
{
    [Serializable]
    public class ImageBO : ImageDS
    {
        [Obsolete("Obsolete")]
        public ImageBO(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ImageBO()
        {
        }

        public ImageBO(ImageDS imageDS)
        {
            Merge(imageDS);
            AcceptChanges();
        }

        public void AddImage(Image image, Guid foreignKey, string foreignKeyTable, int sequence, string source,
            string remarks)
        {
            IImageService imageService = ServiceLocator.ObjectFactory.Create<IImageService>();
            byte[] imageBytes = ServiceLocator.ObjectFactory.Create<IImageConverter>().ImageToByteArrayUsingPngFormat(image);
            // The row is created with zero preview bounds, and those four columns are then set to
            // null, so a new image has no preview region.
            ImageDS.ImageRow row = Image.AddImageRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                sequence, "image/png", imageService.GetWidth(image),
                imageService.GetHeight(image), (int)imageService.GetPixelFormat(image),
                source ?? "", imageBytes, remarks ?? "", 0, 0, 0, 0, null);
            row.SetPreviewXNull();
            row.SetPreviewYNull();
            row.SetPreviewWidthNull();
            row.SetPreviewHeightNull();

            // With Guid.Empty no relation row is added and the image stays unlinked until
            // AddForeignKeyToAllImages is called.
            if (foreignKey != Guid.Empty) ImageRelation.AddImageRelationRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), row, foreignKey, foreignKeyTable);
        }

        public void AddImage(IColibriImage colibriImage, DataRow dataRow)
        {
            var foreignKey = Guid.Empty;
            string foreignKeyTable = "";

            if (dataRow != null)
            {
                // Spectrum rows use their spectrum OID; other rows use the first primary-key
                // column holding a Guid. A table keyed only by non-Guid columns leaves the key as
                // Guid.Empty, so the image stays unlinked even though the table name is set.
                if (dataRow is SampleDS.Sample_SpectrumRow spectrumRow) foreignKey = spectrumRow.Sample_Spectrum_OID;
                else
                    foreach (DataColumn primaryKeyCol in dataRow.Table.PrimaryKey)
                        if (dataRow[primaryKeyCol] is Guid)
                        {
                            foreignKey = (Guid)dataRow[primaryKeyCol];
                            break;
                        }

                foreignKeyTable = dataRow.Table.TableName;
            }

            // The cast only succeeds for ColibriImageImpl; any other IColibriImage implementation
            // throws InvalidCastException here.
            AddImage(((ColibriImageImpl)colibriImage).Image, foreignKey, foreignKeyTable, colibriImage.Sequence,
                colibriImage.Source, colibriImage.Remarks);
        }

        /**
         * Connect this to the ET or other table row if the image dataSet was created
         * standalone (through AddImage(ColibriImage))!
         */
        public void AddForeignKeyToAllImages(Guid foreignKey, string foreignKeyTable)
        {
            // Adds a new relation row for every image in the table, whether or not that image is
            // already linked.
            foreach (ImageRow row in Image)
                ImageRelation.AddImageRelationRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), row, foreignKey,
                    foreignKeyTable);
        }

        public void AddImages(IList<IColibriImage> images)
        {
            // A null data row leaves every added image unlinked.
            AddImages(images, null);
        }

        public void AddImages(IList<IColibriImage> images, DataRow dataRow)
        {
            foreach (IColibriImage image in images) AddImage(image, dataRow);
        }
    }
}
