/*
 * Offers a stored file property for display and download. At construction the stored value is
 * deserialized into a file descriptor. When a download is requested and the file's bytes are not
 * already present, they are fetched from the type's file container. The bytes are then returned as
 * an in-memory stream together with the file name.
 */
using Selratia.Domain.Abstractions.Constants;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes;
using Selratia.Domain.CustomProperty;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using ObriLin.Core.Files;
using System;
using System.IO;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class ViewFilePropertyViewModel : BasePropertyViewModel
    {
        private readonly FileCustomProperty fileCustomProperty;

        public ViewFilePropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
            var serializationService = ObjectFactory.Create<ISerializationService>();

            // With no stored value the descriptor stays null, so FileName is null and a download
            // cannot proceed.
            if (Property.PropertyValue != null)
            {
                fileCustomProperty = serializationService.Deserialize<FileCustomProperty>(Property.PropertyValue, SerializationContext.BlobDeblob);
            }
        }

        public string FileName => fileCustomProperty?.Name;

        public FileLoadResult FileDownloadProvider()
        {
            if (fileCustomProperty.EditValue == null)
            {
                var fileCustomPropertyService = ObjectFactory.Create<IFileCustomPropertyService>();

                // A container id of Guid.Empty is rejected before any load is attempted. After the
                // load, the code reads EditValue and relies on that call to have filled it.
                if (Property.Type.ContainerOid == Guid.Empty)
                {
                    throw new Exception("ContainerOid was empty");
                }

                fileCustomPropertyService.LoadFileFromFileContainer(fileCustomProperty, Property.Type.ContainerOid);
            }

            var ms = new MemoryStream(fileCustomProperty.EditValue);

            return new FileLoadResult(fileCustomProperty.Name, ms);
        }
    }
}
