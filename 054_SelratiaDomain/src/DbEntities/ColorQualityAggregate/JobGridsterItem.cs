/*
 * Places one widget on a grid by row, column and size, with a title, a widget type Oid and the
 * widget's settings serialized into a string blob. Settings is deserialized from the blob the
 * first time it is read, using the settings model type of that widget type, and the result is
 * cached. Assigning Settings finds the widget type for the model's runtime type, records its Oid
 * and calls UpdateSettingsBlob. UpdateSettingsBlob stores a changed serialization and then drops
 * the cache, so the next read deserializes from the stored blob.
 */
using System;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
	public class JobGridsterItem
	{
		/// <summary>
		/// Both services are resolved once when the class is initialized and are shared by every
		/// instance.
		/// </summary>
		private static readonly IWidgetSettingsSerializationService WidgetSettingsSerializationService = ServiceLocator.ObjectFactory.Create<IWidgetSettingsSerializationService>();
		private static readonly IColibriLoggerSingleton Logger = ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>();

		private IWidgetSettingsModel settings;

		[ModelProperty(PropertyAlias = "SiX")]
		public int SizeX { get; set; }

		[ModelProperty(PropertyAlias = "SiY")]
		public int SizeY { get; set; }

		[ModelProperty(PropertyAlias = "Ro")]
		public int Row { get; set; }

		[ModelProperty(PropertyAlias = "Co")]
		public int Col { get; set; }
		
		[ModelProperty(PropertyAlias = "Ti")]
		public string Title { get; set; }

		[ModelProperty(PropertyAlias = "WiTyOid")]
		public Guid WidgetTypeOid { get; set; }

		[ModelProperty(PropertyAlias = "Se")]
		public string SettingsBlob { get; set; }

		[Transient(PropertyAlias = "Se2")]
		[DoNotSerializeToUi]
		public IWidgetSettingsModel Settings
		{
			get
			{
				try
				{
					// A cached model is returned without touching the blob. An unknown widget
					// type, or one with no settings model type, gives null and caches nothing, so
					// the next read tries again.
					if (this.settings == null)
					{
						var targetType = DataContext.WidgetType.GetByOid(this.WidgetTypeOid)?.SettingsModelType;
						if (targetType == null)
						{
							return null;
						}

						this.settings = WidgetSettingsSerializationService.DeBlobWidgetSettings(
							targetType,
							this.SettingsBlob);
					}

					return this.settings;
				}
				catch (Exception e)
				{
					// Any exception while deserializing is logged with the property name, the type
					// and the exception, and null is returned.
					Logger.ErrorFormat("Error in '{0}' of '{1}': '{2}'", new object[] { nameof(this.Settings), this.GetType(), e });

					return null;
				}
			}
			set
			{
				// If no widget type is registered for the model's type, the error is logged and
				// the cache, the Oid and the blob are all left unchanged.
				var widgetType = DataContext.WidgetType.GetByType(value.GetType());
				if (widgetType == null)
				{
					Logger.ErrorFormat("Error in '{0}' of '{1}'", new object[] { nameof(this.Settings), this.GetType() });
					return;
				}

				this.settings = value;
				this.WidgetTypeOid = widgetType.Oid;
				this.UpdateSettingsBlob();
			}
		}

		public void UpdateSettingsBlob()
		{
			if (this.settings == null)
			{
				return;
			}

			var blob = WidgetSettingsSerializationService.Serialize(this.settings);

			// If the serialized text equals the current blob, nothing changes and the cached model
			// is kept.
			if (this.SettingsBlob != null && this.SettingsBlob.Equals(blob))
			{
				return;
			}

			this.SettingsBlob = blob;

			// Clearing the cache means the next Settings read rebuilds the model from the blob
			// that was just stored.
			this.settings = null;
		}
	}
}
