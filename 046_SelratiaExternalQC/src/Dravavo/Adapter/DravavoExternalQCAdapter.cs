/*
 * Connects the application to an external QC web service through a WCF client over a named pipe,
 * and converts between the service's request and response types and local job and sample objects.
 * GetOrders turns each Pruefauftrag into a job: template, standard, custom properties, tab
 * attributes, the JobMeasParameters list and a new limit set. SendJob reads that list back through
 * GetMeasurementParameters to choose which result values to send for one measured sample.
 * GetAllAvailableStandards, GetJobFromStandard and SendStandard wrap the remaining service calls.
 * All calls share one client field, which ResetClientIfFaulted replaces after an exception leaves
 * it faulted. Failures are reported through the ErrorMessage of the passed status object, or
 * through message boxes in SendStandard.
 */
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Colorimetry;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Spectrum;
using Selratia.Biz.Datasets;
using Selratia.Biz.Sample;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.QC.Model;
using Selratia.Localization.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.ServiceModel;
using System.Windows.Forms;
using Selratia.ExternalQC.Dravavo.Biz;
using Selratia.Ui.Message.Windows;
using Selratia.Biz.LocalSettings.Windows;
using System.Text;
using Selratia.DataLayer.SharedBlob;
using System.Linq;
using Selratia.Spectrometer.Abstractions;

namespace Selratia.ExternalQC.Dravavo.Adapter;

/// <summary>
/// Instance state is the logger plus the client, binding and endpoint. The binding and endpoint are
/// kept so that a replacement client can be built with the same address and limits.
/// </summary>
public class DravavoExternalQCAdapter
{
    /// <summary>
    /// A response whose ErrorCode is anything other than 0 counts as a service-side failure, and
    /// its ErrorMsg is passed on to the user.
    /// </summary>
    private const int ERROR_CODE_OK = 0;

    protected readonly IColibriLogger log;
    /// <summary>
    /// Not readonly because ResetClientIfFaulted swaps in a new instance after the channel faults.
    /// </summary>
    private ColibriDispatcherClient wsClient;
    /// <summary>
    /// Kept as a field only so a replacement client can reuse the same size limits and settings.
    /// </summary>
    private System.ServiceModel.NetNamedPipeBinding binding;
    private System.ServiceModel.EndpointAddress endpointAddress;

    /// <summary>
    /// GetOrders appends each measurement name followed by this character and trims the trailing
    /// one. GetMeasurementParameters splits on it and drops empty entries.
    /// </summary>
    protected const char MEAS_PARAM_SEPARATOR = ',';

    /// <summary>
    /// Job custom property that AddStandardToJob fills with the standard's name. SendJob compares
    /// dependent standard names against it to pick the standard GUID and name it sends.
    /// </summary>
    protected internal const string STANDARD_NAME = "JobStandardName";
    /// <summary>
    /// Job custom property holding the comma-separated measurement names. GetOrders rebuilds it,
    /// and SendJob reads it back to build the result list.
    /// </summary>
    protected const string MEAS_PARAMETERS = "JobMeasParameters";

    /// <summary>
    /// GetOrders copies the order's DocumentKey here, but only when the job template already
    /// defines this property.
    /// </summary>
    protected internal const string JOB_DOCUMENT_KEY = "JobDocumentKey";

    /// <summary>
    /// Compressed sample XML that CreateStandardFromBlob parses when no standard blob is given. It
    /// is passed as is, without the marker and '|' prefix that blobs from the service carry.
    /// </summary>
    protected const string DEFAULT_STANDARD_BLOB = "eNq9Vktv4zYQvhfofzDSS4tGEfWwZG0VAbGdbFNkk2Lz2M1eCkoc2UT0CkVt4v76\r\nkrQo0XZa7GFRQId5czjfcEbxLS6bApa3k9eyqNrTozXnzTvb5lA2HaMnNVvZ2uTk\r\ntSVHyY8/TCa9l6IH7q+by2WCfOTnXhRaJILA8qNoas3CiFgpmmUYOX4ezfLYNhx2\r\nQtxtGkg8rVdcr7/GJSRLyHFX8NhWXK9Z1BVnuOUJiu2B7nV3a5o9VdC2UjkyvfaB\r\ntlndUr6R2pHRvnWT1ViF1aTWUA5MyRWhpZCtq7qoV5vEEaqRM/LE2ZCmJHvNVeIg\r\nIb3SPJY2WHOp5NIhivLX3Fpy60HHAHNaV0vMIXGR41rIs5Bz50zfic/3T6ZO+EV4\r\nm2a964ea0Jxm/+UenESuJ9wPTIf7FTX7k8FXCi+J5fwmr2lINM5QQMaBLHBBU6aC\r\nJDkuWhCgv6HqveaYZ+uzsu4qvq2VKdBXAI6LgmY63MDrGOLaT6R+qa7gKxR9mF1Z\r\nbym60nWi2Da6k2PetRLXnhoxzUC2nEp2i6wh0N5d2koRXAjQa9U5+6Le8iNUBNii\r\nZkxUog95IOttL2pWdoU6SD0UYbovMpGhJXC2MR4W6gE6UOh64qoTBdws1rhaARnK\r\nuiceMs9oA5dVXidHRzLpgdVFOP+EWUWrldKPnFavMQMyL+pUTYUAwtSFMLIwCTPL\r\nD/zcirCLLPARhtwjKAA5Rnad1GSyjdGkB9NtI0rHunJvXmmxck6zfEoil1hRANjy\r\nIcstjCCyMuRnzgxFQUbGwbXj+R2HoBnWn6VZGHrICqdBZPl+6IqEUmJ5QeZEJJoG\r\nGZJB3soEnjsQfaj6VdPDlHrlE3t8M7jtGJSiZWXa8tGYgm+aKyg6Cf5lqoj+Ei+Z\r\n3rdiSp6RklZUNX3NVOsNKhO3XaziA+S+U4V6mXiuhMqsW6UFEgYu8SRuYWr5jpdb\r\nKcZTS5wBZJa605DAGHDP+RuKf1kUnaiCqtNZtSpgRGIJfPu89+SfRT1x8tPkvlt9\r\ncce8elpv5p/l8/ry2//7j6dfV6Wlsby1688fe/Or99QbdLFJaFR8u1r+fP28+c/Qi\r\nzR9Nc/lAx7Muq1beS2BvTBtxjTflPWhvojVW5n8ouNhHkHyEXC4PLIqtNtRQ8vdQ\r\nq/mWEHsW2wNnpCUGJkuuz7bHKEYPWMpa/oCLDhJfLguDH9YCNGKRyK0gCP1XIS3a\r\nhVpNnqieyWtQ7yvKk6oU4ClKg6cYnLZ10XFxj0dTecPoilbJLdUTPrZ70QF6t13T\r\nFFQ8rG3h6vMNmCAO6gNHNf7fdjI3gxEKGMXFdVemIpwbBO5s5yBTu3MNtRjGgyY/\r\nC3SOJw6qyuOJ5xxPxK/KL/p+5hI5a4BxMZ8SYRDbA6fHTcdv8lwtti2126M7XRkP\r\nf7XJP98NWvs=";

    /// <summary>
    /// Of these columns, GetOrders reads only the COLOR_DIFFERENCE entries. For an order without a
    /// standard GUID, each such name is stripped from every tab's attribute string and from the
    /// order's Messgroessen. A name listed twice has no further effect, because the first pass has
    /// already removed it.
    /// </summary>
    protected static readonly QCTableColumn[] QC_COLUMNS = new QCTableColumn[]
    {
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WAVELENGTH_MIN), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WAVELENGTH_MAX), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WAVELENGTH_OFFSET), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WAVELENGTH_COUNT), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WAVELENGTH_STEP), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WAVELENGTH_INTERVAL), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.INTEGRATION_NUMBER), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.INTEGRATION_TIME), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.INTEGRATION_TYPE), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.INTEGRATION_TIME_EFF), QC_ATTRIBUTE_TYPE.COORD),

        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 1, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Y_MIN), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 1, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Y_MAX), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 1, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Y_OFFSET), QC_ATTRIBUTE_TYPE.COORD),

        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.X), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Y), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.INFO, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Z), QC_ATTRIBUTE_TYPE.COORD),

        // Limitwerte
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.da), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.db), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.da), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE), QC_ATTRIBUTE_TYPE.LIMIT),

        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dC), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dC), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dh), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dh), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_S_SAT_UL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_XYZ_LUL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_XYZ_LLL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_XYZ_LUC), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_XYZ_LLC), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_XYZ_LUH), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_XYZ_LLH), QC_ATTRIBUTE_TYPE.LIMIT),

        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_S_OBL_UL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_S_OBL_LL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.GLOSS), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.GLOSS), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_S_DME_UL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_S_DME_LL), QC_ATTRIBUTE_TYPE.LIMIT),
        new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.CIE_S_DWL_UL), QC_ATTRIBUTE_TYPE.LIMIT),

        // Zusätzliche Spalten
        new QCTableColumn(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "CONTRAST", QC_ATTRIBUTE_TYPE.OTHER),
        new QCTableColumn(QC_PARAMETER_GROUP.TRANSPARENCY, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.TRANSPARENCY_OPACITY), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.TRANSPARENCY, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.REFLECTANCE), QC_ATTRIBUTE_TYPE.COORD),
        new QCTableColumn(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "DELTA_CONTRAST", QC_ATTRIBUTE_TYPE.OTHER),
        new QCTableColumn(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "DELTA_TRANSPARENCY", QC_ATTRIBUTE_TYPE.OTHER),
        new QCTableColumn(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "DELTA_TRANSPARENCY_DIN53147", QC_ATTRIBUTE_TYPE.OTHER),
        new QCTableColumn(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "DELTA_OPACITY", QC_ATTRIBUTE_TYPE.OTHER),
    };

    /// <summary>
    /// One client is created per adapter and reused for every request until it faults, when it is
    /// replaced by a new one. The address is read from the
    /// configuration once, so a changed URL takes effect only with a new adapter.
    /// </summary>
    public DravavoExternalQCAdapter(IColibriLogger logger)
    {
        // Kept for the request and response JSON logging and error messages written by every
        // service call below.
        this.log = logger;

        binding = new NetNamedPipeBinding();
        binding.Name = "DravavoWebService";
        // The buffer and message limits are raised to their maximum so that large template and
        // standard blobs fit in one message. A message that still exceeds a quota reaches the
        // callers as a CommunicationException wrapping QuotaExceededException.
        binding.MaxBufferPoolSize = long.MaxValue;
        binding.MaxBufferSize = int.MaxValue;
        binding.MaxReceivedMessageSize = int.MaxValue;
        binding.Security.Mode = NetNamedPipeSecurityMode.None;
        binding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;

        endpointAddress = new EndpointAddress(ExternalQCDravavoConfiguration.Instance.QCWebServiceURL);
        // ResetClientIfFaulted builds its replacement from this same binding and endpoint, so the
        // address stays the one read here.
        wsClient = new ColibriDispatcherClient(binding, endpointAddress);
    }

    /// <summary>
    /// Returns null when the call throws, when the service returns an error code, when no
    /// Pruefauftraege come back, when a standard blob fails to parse, or when an order's standard
    /// GUID matches no entry in resp.Standards. The reason goes to ErrorMessage. Orders without
    /// Messgroessen yield no job and are named in a warning instead.
    /// </summary>
    public List<JobImpl> GetOrders(string barcode, ExternalQCDravavoImpl externalQCDravavoImpl)
    {
        GetAuftraegeRequ requ = new GetAuftraegeRequ();
        requ.Barcode = barcode;
        // The null-conditional leaves Sprache null when no language is configured.
        requ.Sprache = UserSettings.Instance.GetColibriLanguage()?.LanguageCode;

        GetAuftraegeResp resp = null;

        // Request an den ExternalQC-Webservice senden
        try
        {
            // The full request and response are logged as JSON, including any blobs they carry.
            log.Info(JsonConvert.SerializeObject(requ));
            resp = wsClient.GetAuftraege(requ);
            log.Info(JsonConvert.SerializeObject(resp));
        }
        catch (Exception ex)
        {
            log.Error(ex.Message);
            // Runs before the error mapping so that the next call on this adapter does not reuse a
            // faulted channel.
            ResetClientIfFaulted();
            // EndpointNotFoundException derives from CommunicationException, so it must be tested
            // before the quota case or it would fall into the wrong branch.
            if (ex is EndpointNotFoundException)
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.WRONG_WEBSERVICE_URL;
            }
            else if (ex is CommunicationException && ex.InnerException != null && ex.InnerException is QuotaExceededException)
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.QUOTA_EXCEEDED_TRY_FILTER;
            }
            else
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.SERVER_ERROR + Environment.NewLine + ex.Message;
            }
            return null;
        }

        // Fehler bei External QC?
        if (resp != null && resp.ErrorCode != ERROR_CODE_OK)
        {
            // A service-side error code returns null with the service's own message. No jobs are
            // built.
            externalQCDravavoImpl.ErrorMessage = resp.ErrorMsg;
            return null;
        }

        // Keine Aufträge gefunden?
        if (resp.Pruefauftraege.Length == 0)
        {
            // An empty order array is reported as NO_ORDER_FOUND rather than returned as an empty
            // list.
            externalQCDravavoImpl.ErrorMessage = LiteralsResx.NO_ORDER_FOUND;
            return null;
        }

        List<JobImpl> jobList = new List<JobImpl>();

        // Maps a job name to the comma list of Messgroessen removed for it. jobsNotVisible
        // collects "name (DocumentKey)" for orders without Messgroessen. Both are shown only if
        // the loop finishes without an early return.
        List<KeyValuePair<string, string>> measParamsNotAvailableList = new List<KeyValuePair<string, string>>();
        List<string> jobsNotVisible = new List<string>();

        foreach (Pruefauftrag pruefAuftrag in resp.Pruefauftraege)
        {
            IJob currentJob;
            ISample currentStandard = null;

            // Mit dem Job-Blob die Jobklasse erstellen und mit leeren Werten befüllen
            if (string.IsNullOrEmpty(pruefAuftrag.TemplateBlob))
            {
                // The default template is cloned so that changes to this job do not touch the
                // shared template. CreateJobFromBlob falls back to the same template when its blob
                // is unusable.
                currentJob = ColibriBusinessObjectFactory.GetDefaultJobTemplate().Clone(false);
            }
            else
            {
                currentJob = CreateJobFromBlob(pruefAuftrag.TemplateBlob);
            }

            currentJob.SetFolderType(FolderType.QcJob);

            currentJob.SavePathTemplate = pruefAuftrag.AuftragFolder;
            // Backslashes are normalised to forward slashes; for example "QC\Line1" becomes
            // "QC/Line1".
            currentJob.SavePathTemplate = currentJob.SavePathTemplate.Replace('\\', '/');

            currentJob.Name = pruefAuftrag.AuftragName;
            // SendJob later sends selectedJob.ID as DocumentKey, so this assignment links returned
            // results to the order.
            currentJob.ID = pruefAuftrag.DocumentKey;
            currentJob.Memo = pruefAuftrag.Beschreibung;

            // Null when the template lacks the property; the DocumentKey is then stored only in
            // ID.
            var currentJobProperty = currentJob.GetCustomProperty(JOB_DOCUMENT_KEY);

            if (currentJobProperty != null)
            {
                currentJobProperty.TypedValue = pruefAuftrag.DocumentKey;
            }


            // Überpfüfen, ob ein CustomProperty im Dravavo-External QC auch in Colibri vorhanden ist.
            // Wenn ja, wird dieser aktualisiert.
            KeyValuePairs colibriCustomProperties = currentJob.GetCustomProperties(null, true, false);

            // Only properties the job already defines are updated. An external name with no
            // matching key, compared case-sensitively, is ignored.
            if (pruefAuftrag.CustomProperties != null && pruefAuftrag.CustomProperties.Length > 0)
            {
                foreach (var externalCustomProperty in pruefAuftrag.CustomProperties)
                {
                    for (int i = 0; i < colibriCustomProperties.Count; i++)
                    {
                        if (externalCustomProperty.CustomPropertyName == colibriCustomProperties.GetKey(i))
                        {
                            // This reuses currentJobProperty, which is reassigned to the
                            // JobMeasParameters property further down before that property is
                            // written.
                            currentJobProperty = currentJob.GetCustomProperty(externalCustomProperty.CustomPropertyName);

                            if (currentJobProperty != null)
                            {
                                currentJobProperty.TypedValue = externalCustomProperty.CustomPropertyValue;
                            }
                        }
                    }
                }
            }

            // Only the first entry in resp.Standards whose GUID equals the order's is parsed. If
            // none matches, currentStandard stays null and the STANDARD_NOT_FOUND check after this
            // order aborts the whole call.
            if (!string.IsNullOrEmpty(pruefAuftrag.StandardGuid))
            {
                foreach (PruefauftragStandard prufAuftragStandard in resp.Standards)
                {
                    if (prufAuftragStandard.StandardGuid == pruefAuftrag.StandardGuid)
                    {
                        try
                        {
                            currentStandard = CreateStandardFromBlob(prufAuftragStandard.StandardBlob);
                        }
                        catch (Exception ex)
                        {
                            // A standard that fails to parse discards every job built so far; the
                            // exception text becomes the error message.
                            externalQCDravavoImpl.ErrorMessage = ex.Message;
                            return null;
                        }
                        break;
                    }
                }
            }
            else
            {
                // An order without a standard GUID gets the standard parsed from
                // DEFAULT_STANDARD_BLOB.
                currentStandard = CreateStandardFromBlob(null);
            }

            // A null standard is skipped here and caught by the check at the end of the loop body.
            AddStandardToJob(currentJob, currentStandard);

            // Sind die SOLL-Toleranzen gesetzt?
            if (pruefAuftrag.Messgroessen != null && pruefAuftrag.Messgroessen.Length > 0)
            {
                // Vorhandene Grenzwertsätze löschen
                foreach (var jobLimit in currentJob.JobLimits)
                {
                    // The template's limit sets are dropped; a single new one is built after the
                    // Messgroessen have been applied.
                    currentJob.RemoveJobLimit(jobLimit.OID);
                }

                bool hasDeltaECIELab = false;
                bool hasLabOrXYZ = false;
                // Defaults of 1 apply to any component the order does not send. For example, with
                // only dL at upper 0.5 and lower -0.3, the limit gets lL 0.3, uL 0.5, and la, lb,
                // ua, ub all 1.
                double deltaECIELabUpperTolerance = 1;

                double cieLabXYZUpperTolL = 1;
                double cieLabXYZUpperTola = 1;
                double cieLabXYZUpperTolb = 1;

                double cieLabXYZLowerTolL = 1;
                double cieLabXYZLowerTola = 1;
                double cieLabXYZLowerTolb = 1;

                currentJobProperty = currentJob.GetCustomProperty(MEAS_PARAMETERS);

                if (currentJobProperty != null)
                {
                    // Cleared so the list below is rebuilt from scratch instead of appending to
                    // the template's value.
                    currentJobProperty.TypedValue = string.Empty;
                }

                List<Messgroesse> messgroesen = new List<Messgroesse>(pruefAuftrag.Messgroessen);
                string measParamsNotAvailable = string.Empty;
                // Without a standard GUID no tolerances are captured below, so color-difference
                // measurements are removed from both the tabs and the list.
                if (string.IsNullOrEmpty(pruefAuftrag.StandardGuid)) // Wenn ein Standard vorhanden ist, werden CIE-L*a*b* Mittelwerte gesetzt. Die Toleranzen dafür werden durch den Standard bestimmt.
                {
                    // Nicht anwendbare Messgrößen aus der Job-Datenquelle entfernen
                    foreach (QCTableColumn column in QC_COLUMNS)     // Für alle Spalten (es werden nur Spalten die gelistet sind aus datenquelle entfernt)
                    {
                        if (column.ParameterGroup == QC_PARAMETER_GROUP.COLOR_DIFFERENCE) // Wenn Grenzwertparameter...
                        {
                            foreach (BlobQCJobDS.TabAttributesRow row in currentJob.BlobQCJobDS.TabAttributes) // ... entferne die Spalte aus allen Tabs
                            {
                                // Only occurrences preceded by a comma are cut; for example
                                // "dE,dL,X" with column dL becomes "dE,X".
                                row.Attributes = row.Attributes.Replace("," + column.Name, "");
                            }
                            // The loop runs from the end so that a removal does not shift entries
                            // that have not been checked yet.
                            for (int i = messgroesen.Count - 1; i >= 0; i--)                  // Messgröße aus der Messgrößenliste entfernen
                            {
                                // The order's name is trimmed and both sides are lowercased, so "
                                // DL " matches the column dL.
                                if (messgroesen[i].MessgroesseName.Trim().ToLower() == column.Name.ToLower())
                                {
                                    // Builds the per-job report, for example "dL,da", which is
                                    // later shown in the NOT_APPLICABLE_MEAS_PARAMS warning.
                                    if (!string.IsNullOrEmpty(measParamsNotAvailable)) measParamsNotAvailable += ",";
                                    measParamsNotAvailable += column.Name;

                                    messgroesen.Remove(messgroesen[i]);
                                }
                            }
                        }
                    }
                }

                if (!string.IsNullOrEmpty(measParamsNotAvailable))
                {
                    measParamsNotAvailableList.Add(new KeyValuePair<string, string>(currentJob.Name, measParamsNotAvailable));
                }

                // The filtered list replaces the order's array, so the loop below sees only the
                // measurements that remain.
                pruefAuftrag.Messgroessen = messgroesen.ToArray();
                foreach (Messgroesse messgroesse in pruefAuftrag.Messgroessen)
                {
                    try
                    {
                        if (currentJobProperty != null)
                        {
                            // Each name is appended with a trailing comma; dE then dL gives
                            // "dE,dL,", which is trimmed after the loop.
                            currentJobProperty.TypedValue = currentJobProperty.TypedValue?.ToString() + messgroesse.MessgroesseName + ",";
                        }
                    }
                    catch (NullReferenceException nre)
                    {
                        log.Error(nre.Message);
                    }

                    // Set for every remaining measurement, so it is true whenever at least one
                    // survived the filter.
                    currentJob.JobBeforeStandardLimits = true;

                    string attrName = messgroesse.MessgroesseName;

                    // Tolerances are taken only when the order has a standard GUID; otherwise the
                    // name is only added to the tab attributes.
                    if (!string.IsNullOrEmpty(pruefAuftrag.StandardGuid))
                    {
                        // Toleranzen setzen
                        if (attrName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE))
                        {
                            // Only the upper tolerance of dE is used; it becomes the delta E value
                            // of the new limit set.
                            hasDeltaECIELab = true;
                            deltaECIELabUpperTolerance = messgroesse.UpperTolerance;
                        }
                        else if (attrName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL))
                        {
                            hasLabOrXYZ = true;
                            cieLabXYZUpperTolL = messgroesse.UpperTolerance;
                            cieLabXYZLowerTolL = messgroesse.LowerTolerance;
                        }
                        else if (attrName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.da))
                        {
                            hasLabOrXYZ = true;
                            cieLabXYZUpperTola = messgroesse.UpperTolerance;
                            cieLabXYZLowerTola = messgroesse.LowerTolerance;
                        }
                        else if (attrName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.db))
                        {
                            hasLabOrXYZ = true;
                            cieLabXYZUpperTolb = messgroesse.UpperTolerance;
                            cieLabXYZLowerTolb = messgroesse.LowerTolerance;
                        }
                    }

                    // Messgröße setzen
                    currentJob = AddQCAttributeToJob(currentJob, attrName);
                }

                if (currentJobProperty != null)
                {
                    // Removes the trailing separator, for example "dE,dL," becomes "dE,dL". An
                    // empty value stays empty.
                    currentJobProperty.TypedValue = currentJobProperty.TypedValue.ToString().TrimEnd(MEAS_PARAM_SEPARATOR);
                }

                // Toleranzen für Reports setzen
                {
                    // Neuen Grenzwertsatz erstellen
                    var limit = currentJob.AddJobLimit(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);

                    // Without a dE measurement, the new limit set keeps whatever delta E its
                    // defaults give.
                    if (hasDeltaECIELab)
                    {
                        limit.SetDeltaECieLab(Math.Abs(deltaECIELabUpperTolerance));
                    }
                    if (hasLabOrXYZ)
                    {
                        // Math.Abs stores every bound as a magnitude, so a lower tolerance of -0.8
                        // becomes lL 0.8.
                        limit.Sample_LimitsRow.lL = Math.Abs(cieLabXYZLowerTolL);
                        limit.Sample_LimitsRow.la = Math.Abs(cieLabXYZLowerTola);
                        limit.Sample_LimitsRow.lb = Math.Abs(cieLabXYZLowerTolb);

                        limit.Sample_LimitsRow.uL = Math.Abs(cieLabXYZUpperTolL);
                        limit.Sample_LimitsRow.ua = Math.Abs(cieLabXYZUpperTola);
                        limit.Sample_LimitsRow.ub = Math.Abs(cieLabXYZUpperTolb);
                    }
                    // A job is added even when the filter removed all of its Messgroessen; its
                    // JobMeasParameters value is then empty.
                    jobList.Add((JobImpl)currentJob);
                }
            }
            else
            {
                // Orders without Messgroessen produce no job but are named in a warning after the
                // loop.
                jobsNotVisible.Add(pruefAuftrag.AuftragName + " (" + pruefAuftrag.DocumentKey + ")");
            }

            if (currentStandard == null)
            {
                // The check comes after the job has been handled, so one unmatched standard GUID
                // discards the jobs of all orders.
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.STANDARD_NOT_FOUND;
                return null;
            }
        }

        // Warnings appear as modal message boxes only after every order has been processed
        // successfully.
        if (measParamsNotAvailableList.Count > 0)
        {
            string measParams = LiteralsResx.NOT_APPLICABLE_MEAS_PARAMS;
            foreach (KeyValuePair<string, string> kvp in measParamsNotAvailableList)
            {
                measParams += Environment.NewLine + " - " + kvp.Key + ": " + kvp.Value;
            }
            MessageBoxHelper.Instance.Warning(measParams);
        }

        if (jobsNotVisible.Count > 0)
        {
            int count = jobsNotVisible.Count;
            // The count comes first, for example "2 <text>:", followed by one " - name (key)" line
            // per hidden order.
            string jobList2 = count.ToString() + " " + CustomerLiteralsResx.EXTERNAL_QC_DRAVAVO_NOT_VISIBLE_JOBS + ":";
            foreach (string s in jobsNotVisible)
            {
                jobList2 += Environment.NewLine + " - " + s;
            }
            MessageBoxHelper.Instance.Warning(jobList2);
        }

        return jobList;

    }

    /// <summary>
    /// Sends one sample of the job, plus one value per name in JobMeasParameters. Returns false
    /// when there are no samples, when the user cancels the choice, when the call throws, or when
    /// the service returns an error code.
    /// </summary>
    public bool SendJob(IJob selectedJob, ExternalQCDravavoImpl externalQCDravavoImpl)
    {
        // Zu sendende Daten abrufen
        SendMessungRequ requ = new SendMessungRequ();
        // A job with no physical samples fails at once with QC_CONTAINS_NO_MEASUREMENTS.
        if (selectedJob.PhysicalSamples.Count <= 0)
        {
            externalQCDravavoImpl.ErrorMessage = LiteralsResx.QC_CONTAINS_NO_MEASUREMENTS;
            return false;
        }

        ISample selectedSample = null;
        if (selectedJob.PhysicalSamples.Count == 1)
        {
            selectedSample = selectedJob.PhysicalSamples[0];
        }
        else
        {
            // Sind mehrere Messungen im Job, muss der Anwender die zu sendende Messung auswählen
            ObservableCollectionSafe<SampleImpl> safeSample = new ObservableCollectionSafe<SampleImpl>();
            // The dialog needs SampleImpl items, so each sample is cast; the dialog is shown only
            // when there are two or more samples.
            foreach (ISample s in selectedJob.PhysicalSamples)
            {
                safeSample.Add((SampleImpl)s);
            }

            ExternalQCChooseMeasurement externalQCChooseMeasurement = new ExternalQCChooseMeasurement(selectedJob, safeSample);
            externalQCChooseMeasurement.ShowDialog();
            if (externalQCChooseMeasurement.DialogResult == DialogResult.Cancel)
            {
                return false;
            }
            selectedSample = externalQCChooseMeasurement.SelectedSample;
        }


        // Messung als XML laden
        StringBuilder blobString = new StringBuilder();
        // The sample blob is a fixed marker, a '|', and then the compressed XML, the same layout
        // CreateStandardFromBlob splits on.
        ExportSamples exportSample = new ExportSamples();
        exportSample.AddSample(selectedSample, true, null);
        blobString.Append("{9191E212-59E2-4091-8AF3-AE27412B93F9}");
        blobString.Append('|');
        blobString.Append(exportSample.CompressedXml);
        requ.ProbenBlob = blobString.ToString();

        // The sample's OID goes as ProbenGuid, and the job ID set by GetOrders goes as
        // DocumentKey.
        requ.ProbenGuid = selectedSample.OID.ToString();
        requ.Sprache = UserSettings.Instance.GetColibriLanguage()?.LanguageCode;
        requ.DocumentKey = selectedJob.ID;

        // Messgrößen laden
        QcData qcData = new QcData(selectedJob);
        // Result rows come from the job's first result only. The matching row is found by
        // reference equality with the chosen sample.
        BindingList<ResultGridData> resultGridDatas = qcData.GetResultGridData(qcData.Job.AllResult[0].OID);
        ResultGridData resultGridData = null;

        foreach (ResultGridData rgd in resultGridDatas)
        {
            if (rgd.ResultSequenceLine.PhysicalSample == selectedSample)
            {
                resultGridData = rgd;
                break;
            }
        }

        // Read through GetMeasurementParameters, which requires the JobMeasParameters property and
        // its value to exist on the job.
        string[] measParams = GetMeasurementParameters(selectedJob);

        // When no row matches the sample, Messresultate stays unset and the request is sent
        // without any result values.
        if (resultGridData != null)
        {
            requ.Messresultate = new Messresultat[measParams.Length];
            for (int i = 0; i < requ.Messresultate.Length; i++)
            {
                requ.Messresultate[i] = new Messresultat();
                requ.Messresultate[i].ResultatName = measParams[i];
                // Invariant culture keeps the decimal point fixed, so 1.5 is sent as "1.5"
                // whatever the user's locale.
                requ.Messresultate[i].ResultatValue = resultGridData.GetAttributeValue(measParams[i]).ToString(CultureInfo.InvariantCulture);
            }
        }

        // Standard name and GUID are sent only when a dependent standard's name equals the stored
        // name; if several match, the last one wins.
        var jobCustomProperty = selectedJob.GetCustomProperty(STANDARD_NAME);
        if (jobCustomProperty != null)
        {
            foreach (IDependentStandard dependentStandard in selectedJob.DependentStandardList)
            {
                if (dependentStandard.Name == jobCustomProperty.TypedValue.ToString())
                {
                    requ.StandardName = dependentStandard.Name;
                    requ.StandardGuid = dependentStandard.OID.ToString();
                }
            }
        }

        // Request an den ExternalQC-Webservice senden
        SendMessungResp resp = null;
        try
        {
            log.Info(JsonConvert.SerializeObject(requ));
            resp = wsClient.SendMessung(requ);
            log.Info(JsonConvert.SerializeObject(resp));
        }
        catch (Exception ex)
        {
            log.Error(ex.Message);
            // As in GetOrders, the client is replaced before the error mapping if the exception
            // faulted it.
            ResetClientIfFaulted();
            if (ex is EndpointNotFoundException)
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.WRONG_WEBSERVICE_URL;
            }
            else if (ex is CommunicationException && ex.InnerException is QuotaExceededException)
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.QUOTA_EXCEEDED_TRY_FILTER;
            }
            else
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.SERVER_ERROR + Environment.NewLine + ex.Message;
            }

            // Loading is reset on this path before the method returns false.
            externalQCDravavoImpl.Loading = false;
            return false;
        }

        // Fehler bei External QC?
        if (resp.ErrorCode != ERROR_CODE_OK)
        {
            // A service-side error code fails the send with the service's message; the success box
            // is not shown.
            externalQCDravavoImpl.ErrorMessage = resp.ErrorMsg;
            return false;
        }

        // A modal confirmation is shown from this method on success.
        MessageBoxHelper.Instance.Information(LiteralsResx.QC_JOBS_SUCCESSFULLY_SENT);
        return true;
    }

    /// <summary>
    /// Never returns null: any failure yields an empty list, with the reason in ErrorMessage where
    /// one is set.
    /// </summary>
    public List<AvailableStandard> GetAllAvailableStandards(string searchTxt, ExternalQCDravavoImpl externalQCDravavoImpl)
    {
        List<AvailableStandard> list = new List<AvailableStandard>();

        GetAvailableStandardsRequ requ = new GetAvailableStandardsRequ();
        requ.NameSuchfeld = searchTxt;
        requ.Sprache = UserSettings.Instance.GetColibriLanguage()?.LanguageCode;

        GetAvailableStandardsResp resp = null;

        // Request an den ExternalQC-Webservice senden
        try
        {
            // Same logging, reset and error mapping as the other calls, but without an early
            // return, so a failed call falls through to the null check.
            log.Info(JsonConvert.SerializeObject(requ));
            resp = wsClient.GetAvailableStandards(requ);
            log.Info(JsonConvert.SerializeObject(resp));
        }
        catch (Exception ex)
        {
            log.Error(ex.Message);
            ResetClientIfFaulted();
            if (ex is EndpointNotFoundException)
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.WRONG_WEBSERVICE_URL;
            }
            else if (ex is CommunicationException && ex.InnerException != null && ex.InnerException is QuotaExceededException)
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.QUOTA_EXCEEDED_TRY_FILTER;
            }
            else
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.SERVER_ERROR + Environment.NewLine + ex.Message;
            }
        }

        // Reached with a null response after an exception, so the caller gets an empty list and
        // the message set in the catch.
        if (resp == null)
            return list;

        if (resp.ErrorCode != ERROR_CODE_OK)
        {
            externalQCDravavoImpl.Loading = false;
            externalQCDravavoImpl.ErrorMessage = resp.ErrorMsg;
            return list;
        }

        // The service's Standards array is copied into the list unchanged.
        list.AddRange(resp.Standards);

        return list;
    }

    /// <summary>
    /// Fetches one standard by GUID and name and builds a fresh job around it. Returns null on a
    /// failed call or an error code. Parse errors in the blobs are not caught here and reach the
    /// caller.
    /// </summary>
    public IJob GetJobFromStandard(AvailableStandard availableStandard, ExternalQCDravavoImpl externalQCDravavoImpl)
    {
        GetStandardRequ requ = new GetStandardRequ();
        requ.Sprache = UserSettings.Instance.GetColibriLanguage()?.LanguageCode;
        requ.StandardGuid = availableStandard.StandardGuid;
        requ.StandardName = availableStandard.StandardName;

        GetStandardResp resp = null;

        // Request an den ExternalQC-Webservice senden
        try
        {
            log.Info(JsonConvert.SerializeObject(requ));
            resp = wsClient.GetStandard(requ);
            log.Info(JsonConvert.SerializeObject(resp));
        }
        catch (Exception ex)
        {
            log.Error(ex.Message);
            ResetClientIfFaulted();
            if (ex is EndpointNotFoundException)
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.WRONG_WEBSERVICE_URL;
            }
            else if (ex is CommunicationException && ex.InnerException != null && ex.InnerException is QuotaExceededException)
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.QUOTA_EXCEEDED_TRY_FILTER;
            }
            else
            {
                externalQCDravavoImpl.ErrorMessage = LiteralsResx.SERVER_ERROR + Environment.NewLine + ex.Message;
            }
        }

        // A null response here means the catch already set the error message; only Loading is
        // reset.
        if (resp == null)
        {
            externalQCDravavoImpl.Loading = false;
            return null;
        }

        if (resp.ErrorCode != ERROR_CODE_OK)
        {
            externalQCDravavoImpl.Loading = false;
            externalQCDravavoImpl.ErrorMessage = resp.ErrorMsg;
            return null;
        }

        IJob currentJob = null;

        // The standard is parsed first, so a bad standard blob throws before any job is created.
        SampleImpl currentStandard = CreateStandardFromBlob(resp.Standard.StandardBlob);

        // Mit dem Job-Blob die Jobklasse erstellen und mit leeren Werten befüllen
        if (string.IsNullOrEmpty(resp.TemplateBlob))
        {
            currentJob = ColibriBusinessObjectFactory.GetDefaultJobTemplate().Clone(false);
        }
        else
        {
            currentJob = CreateJobFromBlob(resp.TemplateBlob);
        }

        // Attaches the standard and writes its name into JobStandardName when the template defines
        // that property.
        AddStandardToJob(currentJob, currentStandard);

        currentJob.SetFolderType(FolderType.QcJob);
        // The job takes the standard's name rather than the template's name.
        currentJob.Name = currentStandard.Name;

        return currentJob;
    }

    /// <summary>
    /// Results are reported only through message boxes, with no return value. Success shows the
    /// response's ErrorMsg text as an information message.
    /// </summary>
    public void SendStandard(SampleImpl standard, string standardBlob)
    {
        SendStandardRequ requ = new SendStandardRequ();
        requ.Sprache = UserSettings.Instance.GetColibriLanguage()?.LanguageCode;
        requ.Standard = new Standard();
        // One entry is created per custom property type. An entry whose property lookup returns
        // null keeps a null name and value.
        requ.Standard.CustomProperties = new CustomProperty[standard.Properties.CustomPropertyTypes.Count];
        for (int i = 0; i < requ.Standard.CustomProperties.Length; i++)
        {
            requ.Standard.CustomProperties[i] = new CustomProperty();
            var standardProperty = standard.Properties.GetCustomProperty(standard.Properties.CustomPropertyTypes[i]);
            if (standardProperty != null)
            {
                requ.Standard.CustomProperties[i].CustomPropertyName = standardProperty.Type.ID;
                // Values are sent as their default ToString text.
                requ.Standard.CustomProperties[i].CustomPropertyValue = standardProperty.TypedValue.ToString();
            }
        }
        requ.Standard.StandardBlob = standardBlob;
        requ.Standard.StandardColorPreview = standard.ColorPreview;
        requ.Standard.StandardFolder = string.Empty;

        // Only the first folder's path is sent; with no folders the field stays an empty string.
        if (standard.Folders.Count > 0)
        {
            requ.Standard.StandardFolder = standard.Folders[0].PathAndName;
        }
        requ.Standard.StandardGuid = standard.OID.ToString();
        requ.Standard.StandardName = standard.Name;

        SendStandardResp resp = null;

        // Request an den ExternalQC-Webservice senden
        try
        {
            log.Info(JsonConvert.SerializeObject(requ));
            resp = wsClient.SendStandard(requ);
            log.Info(JsonConvert.SerializeObject(resp));
        }
        catch (Exception ex)
        {
            log.Error(ex.Message);
            ResetClientIfFaulted();
            if (ex is EndpointNotFoundException)
            {
                MessageBoxHelper.Instance.Error(LiteralsResx.WRONG_WEBSERVICE_URL);
            }
            else if (ex is CommunicationException && ex.InnerException is QuotaExceededException)
            {
                MessageBoxHelper.Instance.Error(LiteralsResx.QUOTA_EXCEEDED_TRY_FILTER);
            }
            else
            {
                MessageBoxHelper.Instance.Error(LiteralsResx.SERVER_ERROR + Environment.NewLine + ex.Message);
            }

            return;
        }

        if (resp == null)
        {
            // A null response without an exception is reported as a plain server error.
            MessageBoxHelper.Instance.Error(LiteralsResx.SERVER_ERROR);
            return;
        }

        if (resp.ErrorCode != ERROR_CODE_OK)
        {
            MessageBoxHelper.Instance.Error(resp.ErrorMsg);
            return;
        }

        // The service's message is shown even on success, so its text is what the user sees as
        // confirmation.
        MessageBoxHelper.Instance.Information(resp.ErrorMsg);
    }

    /// <summary>
    /// Only a faulted client is replaced. Abort is used because a faulted WCF channel cannot be
    /// closed normally. Exceptions that leave the client open keep the existing instance.
    /// </summary>
    private void ResetClientIfFaulted()
    {
        if (wsClient.State == CommunicationState.Faulted)
        {
            wsClient.Abort();
            wsClient = new ColibriDispatcherClient(binding, endpointAddress);
        }
    }

    /// <summary>
    /// A null standard is ignored, leaving the job unchanged. Otherwise the standard is added as a
    /// dependent standard, and its name goes into JobStandardName when that property exists.
    /// </summary>
    private void AddStandardToJob(IJob job, ISample standard)
    {
        if (standard != null)
        {
            job.AddDependentStandard((SampleImpl)standard, false);

            var jobCustomProperty = job.GetCustomProperty(STANDARD_NAME);

            if (jobCustomProperty != null)
            {
                jobCustomProperty.TypedValue = standard.Name;
            }
        }
    }

    /// <summary>
    /// A non-empty blob must hold a marker, a '|' and the compressed XML; only the second token is
    /// parsed, and a blob without '|' throws IndexOutOfRangeException. A null or empty blob uses
    /// DEFAULT_STANDARD_BLOB.
    /// </summary>
    private static SampleImpl CreateStandardFromBlob(string standardBlob)
    {
        ExportSamples exportSamples = new ExportSamples();
        if (!string.IsNullOrEmpty(standardBlob))
        {
            string[] blobTokens = standardBlob.Split('|');
            exportSamples.SetCompressedXml(blobTokens[1], null);
        }
        else
        {
            exportSamples.SetCompressedXml(DEFAULT_STANDARD_BLOB, null);
        }

        InplaceBlobber.Instance.RemoveMissingBlobs(exportSamples.SampleBO.Sample);
        return new SampleImpl(exportSamples.SampleBO);
    }

    /// <summary>
    /// A blob is used only if its first '|' token equals the fixed marker and at least one more
    /// token follows. Everything after the first '|' is then the compressed XML, and the first
    /// contained job is cloned. Any other case returns a copy of the default template.
    /// </summary>
    private static IJob CreateJobFromBlob(string blobString)
    {
        if (!string.IsNullOrEmpty(blobString))
        {
            // Blob holen
            string[] blobTokens = blobString.Split('|');
            if (blobTokens.Length >= 2 && blobTokens[0] == "{A256EC8A-55D2-4734-A945-95449DE7195C}")
            {
                string qcJobBlobString = blobString.Substring(blobString.IndexOf('|') + 1);

                ExportQCJob exportQCJob = new ExportQCJob();
                exportQCJob.SetCompressedXml(qcJobBlobString, null);

                if (exportQCJob.AllJobs.Count > 0)
                {
                    // Only the first job is used; any further jobs in the blob are ignored.
                    return exportQCJob.AllJobs[0].Clone(false);
                }
            }
        }

        return ColibriBusinessObjectFactory.GetDefaultJobTemplate().Clone(false);
    }

    /// <summary>
    /// Adds the attribute to every tab row that does not already list it as a whole entry. For
    /// example, "dE,dL" plus da becomes "dE,dL,da", and adding dE leaves it unchanged. With no
    /// rows, one row for tab 0 holding only the attribute is created. Returns the same job
    /// instance.
    /// </summary>
    private static IJob AddQCAttributeToJob(IJob job, string attribute)
    {
        if (job.BlobQCJobDS.TabAttributes.Count > 0)
        {
            // Attribut hinzufügen, wenn vorhanden
            foreach (BlobQCJobDS.TabAttributesRow tabAttributesRow in job.BlobQCJobDS.TabAttributes)
            {
                var attr = new List<string>(tabAttributesRow.Attributes.Split(new[]{','}, StringSplitOptions.RemoveEmptyEntries));
                if (!attr.Contains(attribute))
                {
                    tabAttributesRow.Attributes += "," + attribute;
                }
            }
        }
        else
        {
            job.BlobQCJobDS.TabAttributes.AddTabAttributesRow(0, attribute, true, true);
        }
        return job;
    }

    /// <summary>
    /// Messgrößen aus einem Job parsen
    /// </summary>
    /// <param name="job"></param>
    /// <returns></returns>
    internal static string[] GetMeasurementParameters(IJob job)
    {
        // For example, "dE,dL," gives ["dE", "dL"]. A missing property or a null value throws
        // NullReferenceException.
        return job.GetCustomProperty(MEAS_PARAMETERS).TypedValue.ToString().Split(MEAS_PARAM_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
    }
}
