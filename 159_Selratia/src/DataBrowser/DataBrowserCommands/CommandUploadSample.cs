/*
 * Uploads the samples selected in a grid to the current spectrometer and shows how many were
 * uploaded. Execute first cancels and releases any earlier upload's cancellation source, then
 * checks the upload permission. It uploads only when the current driver is an ISpectroDriverV2
 * that reports the ImageCapture capability. The cancellation source is kept in a field so the next
 * Execute or Dispose can cancel and release it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Architecture;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandUploadSample : CommandBase
    {
        /// <summary>
        /// Created for each upload and kept until the next Execute or Dispose.
        /// </summary>
        private CancellationTokenSource? tokenSource;

        public CommandUploadSample(string name)
            : base(name)
        {
        }

        private void CancelAndDisposeTokenSource()
        {
            try
            {
                // Cancel is skipped when cancellation was already requested. Any exception while
                // cancelling or disposing is swallowed, and the field is cleared in every case.
                if (this.tokenSource?.IsCancellationRequested == false)
            {
                this.tokenSource?.Cancel();
            }

            this.tokenSource?.Dispose();
            }
            catch (Exception)
            {
            }
            this.tokenSource = null;
        }

        public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker? worker)
        {
            this.CancelAndDisposeTokenSource();
            bool result = false;
            // Without the permission the command returns false before touching the driver.
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.UploadSampleToSpectro))
            {
                return false;
            }

            try
            {
                // A driver that is not ISpectroDriverV2, or that lacks image capture, uploads
                // nothing and shows no message, yet the method still returns true.
                if (CurrentSpectroDriverHelperClass.GetCurrentDriver() is ISpectroDriverV2 spectroDriver)
                {
                    if (spectroDriver.GetDeviceCapabilities()
                        .ContainsKey(DeviceCapability.ImageCapture))
                    {
                        int count = 0;
                        // Selected row handles are mapped to sample OIDs, with each row cast to a
                        // SampleRow; an empty selection yields an empty list.
                        var rowHandles = gridView.GetSelectedRows();
                        List<Guid> guids = new(rowHandles.Length);
                        foreach (var rowHandle in rowHandles)
                        {
                            Biz.Datasets.SampleDS.SampleRow
                                row = (SampleDS.SampleRow) gridView.GetDataRow(rowHandle);
                            guids.Add(row.Sample_OID);
                        }

                        var samples = BusinessLayer.Samples.GetSamplesByListOfSampleOids(guids, true);
                        // Holding Shift while the command runs sets the flag that forces standards
                        // that already exist to be uploaded again.
                        bool forceUploadExistingStandard = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
                        // The driver gets a fresh SpectrumBO before the upload starts.
                        spectroDriver.Spectrum = new SpectrumBO();
                        this.tokenSource = new CancellationTokenSource();
                        count = spectroDriver.UploadSamples(samples, DeviceCapability.ImageCapture, forceUploadExistingStandard, tokenSource.Token);
                        MessageBoxHelper.Instance.Information("UPLOADED_STANDARDS",
                            count.ToString(CultureInfo.InvariantCulture)!);
                    }
                }

                result = true;
            }
            catch (Exception ex)
            {
                // Any failure is shown as a fatal error, and result stays false.
                MessageBoxHelper.Instance.FatalError(ex);
            }

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CancelAndDisposeTokenSource();
            }
            base.Dispose(disposing);
        }
    }
}
