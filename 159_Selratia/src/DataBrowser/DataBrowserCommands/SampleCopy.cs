/*
 * Builds the clipboard text for copying samples. All recipe results of the samples are first
 * gathered into one ResultBO. For the two special clipboard keys, copyExportFormat then picks one
 * of five layouts: a five-field pipe package, ColorViz XML, CxF, CxF3 or QC1-tagged XML. CxF and
 * CxF3 are each allowed only with a permission. Any other key gets a shorter pipe package of
 * compressed samples, optional results and database info, which SamplePasteHelper.Paste splits
 * again on '|'.
 */
using System.Text;

using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Biz.Datasets;
using Selratia.DataImport.CxFConverter;
using Selratia.DataImport.CxF3Converter;
using Selratia.Services.Compressors;
using Selratia.Domain.Constants;
using Selratia.DataBrowser;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Ui.Message.Windows;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using Selratia.Localization.Abstractions;
using Selratia.Library.Backend.Abstractions.Interfaces;

namespace Selratia.DataBrowser.DataBrowserCommands
{
  #region copy

  public class SampleCopy
  {
    /// <summary>
    /// This overload reports a permission denial as an information message box.
    /// </summary>
    internal static string GetCopyString(ExportSamples exportSamples, string stringKeyForDataCheckClipBoard, COPY_EXPORT_FORMAT copyExportFormat, string dbInfoXmlStringified)
      => GetCopyString(
        exportSamples,
        stringKeyForDataCheckClipBoard,
        copyExportFormat,
        dbInfoXmlStringified,
        s => MessageBoxHelper.Instance.Information(s)
      );

    internal static string GetCopyString(ExportSamples exportSamples, string stringKeyForDataCheckClipBoard, COPY_EXPORT_FORMAT copyExportFormat, string dbInfoXmlStringified, OverrideErrorOrWarning overrideErrorOrWarning)
    {
      SampleBO sampleBO = exportSamples.SampleBO;

      // get all data for all samples
      ResultBO resultBO = new();
      foreach (var sampleRow in sampleBO.Sample)
      {
        // Samples without a recipe result add nothing, so resultBO can stay empty.
        RecipeResultImpl recipeResult = (RecipeResultImpl)ColibriBusinessObjectFactory.GetRecipeResultByPhysicalSample(sampleRow.Sample_OID);
        if (recipeResult != null)
        {
          resultBO.Merge(recipeResult.ResultBO);
        }
      }

      // These are the same two keys that the paste side uses to set SampleType 2 or 3.
      if (stringKeyForDataCheckClipBoard == "{389DA011-80C6-4E83-9345-C258F026E991}" || stringKeyForDataCheckClipBoard == "{9191E212-59E2-4091-8AF3-AE27412B93F9}")
      {
        switch (copyExportFormat)
        {
          case COPY_EXPORT_FORMAT.Default:
            // The Default layout always has five fields:
            // key|compressedXml|results|properties|dbInfo. The results field is empty when there
            // are none. Paste takes field 3 as custom properties only when there are exactly five
            // fields.
            StringBuilder builderColibri = new StringBuilder();
            builderColibri.Append(stringKeyForDataCheckClipBoard);
            builderColibri.Append('|');
            builderColibri.Append(exportSamples.CompressedXml);
            builderColibri.Append('|');
            if (resultBO.Result.Count > 0)
            {
              builderColibri.Append(StreamCompressor.Compress(resultBO));
            }
            builderColibri.Append('|');
            builderColibri.Append(exportSamples.GetCompressedXmlProperties());
            builderColibri.Append('|');
            builderColibri.Append(dbInfoXmlStringified);
            return builderColibri.ToString();
          case COPY_EXPORT_FORMAT.ColorViz:

            CVizSampleBO cVizSampleBO = new(sampleBO);
            return cVizSampleBO.GetXml();
          case COPY_EXPORT_FORMAT.CXF:

            // Without the permission, the callback gets the message and an empty string is
            // returned instead of data.
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CxfExportAllowed))
            {
              overrideErrorOrWarning(LiteralsResx.USER_HAS_NO_PERMISSIONS);
              return "";
            }
            return CxFImport.ExportToCxf(sampleBO);
          case COPY_EXPORT_FORMAT.CXF3:

            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.Cxf3ExportAllowed))
            {
              overrideErrorOrWarning(LiteralsResx.USER_HAS_NO_PERMISSIONS);
              return "";
            }
            return CxF3Export.Export(sampleBO, true);
          // Spectrum X and Y data are decrypted in place on sampleBO's rows before it is
          // serialized; a null XData becomes an empty string.
          case COPY_EXPORT_FORMAT.QC1:
            foreach (SampleDS.SpectrumRow spectrumRow in sampleBO.Spectrum)
            {
              if (spectrumRow != null)
              {
                spectrumRow.XData = spectrumRow.IsXDataNull()
                  ? ""
                  : SpectrumEncryptDecrypt.DecryptSpectrumString(spectrumRow.XData);
                spectrumRow.YData = SpectrumEncryptDecrypt.DecryptSpectrumString(spectrumRow.YData);
              }
            }
            // Paste recognises this prefix with StartsWith and reads field 1 as the sample XML.
            return "{864F535C-A86C-4701-8CC1-06BBABF47571}|" + sampleBO.GetXml();
          // Any other format value yields an empty string.
          default:
            return "";
        }
      }

      // The generic layout is key|samples|results|dbInfo, and the results field is left out
      // entirely when there are none. With results there are four fields, and paste's "3 < Length"
      // check saves field 2 as results. Without results there are three fields, so field 2 is
      // dbInfo and the check skips it.
      StringBuilder builderCleep = new StringBuilder();
      builderCleep.Append(stringKeyForDataCheckClipBoard);
      builderCleep.Append('|');
      builderCleep.Append(StreamCompressor.Compress(sampleBO));
      if (resultBO.Result.Count > 0)
      {
        builderCleep.Append('|');
        builderCleep.Append(StreamCompressor.Compress(resultBO));
      }
      builderCleep.Append('|');
      builderCleep.Append(dbInfoXmlStringified);
      return builderCleep.ToString();
    }
  }
  #endregion copy
}
