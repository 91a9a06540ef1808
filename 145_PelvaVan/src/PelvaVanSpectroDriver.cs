/*
 * Gives one fixed instrument type a spectrometer driver built on Cm36XDriverBase. It supplies that
 * type to the base, an embedded instrument picture and a display name, and forwards the
 * ISpectroDriver members to the base class implementations.
 */
using System.IO;
using System.Reflection;


using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using System;
using System.Runtime.CompilerServices;


using Selratia.Spectrometer.Abstractions.Constants;

using Exception = System.Exception;

namespace PelvaVan
{
	public class PelvaVanSpectroDriver : Cm36XDriverBase, ISpectroDriver, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
	{
		/// <summary>
		/// The one type value feeds the base constructor, DriverMasterInstrumentType and
		/// DisplayName, so all three always agree.
		/// </summary>
		public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_3600A_3610A;

		protected override InstrumentType DriverMasterInstrumentType
		{
			get { return MasterInstrumentType; }
		}

		public PelvaVanSpectroDriver(IObjectFactory objectFactory) : base(objectFactory, MasterInstrumentType)
		{
			// Runs after the base constructor has received the factory and the master type.
			InitDriver();
		}

		#region ISpectroDriver Members

		public override string DriverDisplayName => DisplayName;
		/// <summary>
		/// Static, so the name can be read without creating a driver.
		/// </summary>
		public static string DisplayName => MasterInstrumentType.DisplayName;

		public System.Drawing.Image InstrumentImage
		{
			get
			{
				Assembly current = Assembly.GetExecutingAssembly();
				using Stream resource = current.GetManifestResourceStream("PelvaVan.CM-3600A.jpg");
				// A null stream means no embedded picture under that resource name, so callers get
				// null. Image.FromStream expects its stream to stay open for the image's lifetime,
				// while this stream is disposed on return, so the image is copied.
				return resource is null ? null :  new System.Drawing.Bitmap(System.Drawing.Image.FromStream(resource));
			}
		}

    /// <summary>
    /// These explicit implementations are visible only through an ISpectroDriver reference, and
    /// each one forwards to the base member.
    /// </summary>
    string ISpectroDriver.InstrumentDriverId => base.InstrumentDriverId;

    string ISpectroDriver.SupplierName => base.SupplierName;

		SpectrumBO ISpectroDriver.Spectrum
		{
			get => base.Spectrum;
			set => base.Spectrum = value;
		}

		void ISpectroDriver.SaveConfiguration()
		{
			base.SaveConfiguration();
		}

		SpectrumConditionsDS ISpectroDriver.SpectrumConditions => base.SpectrumConditions;

		event Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventHandler ISpectroDriver.MeasureStatus
		{
			// Handlers subscribe to the base event itself, so raising MeasureStatus in the base
			// reaches them.
			add => base.MeasureStatus += value;
			remove => base.MeasureStatus -= value;
		}

		#endregion
	}
}
