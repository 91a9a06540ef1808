/*
 * Builds the clipboard string for cloned samples. ExecuteString gathers the selected samples into
 * ExportSamples: by OID when the browser reads from the database, or as whole SampleImpl objects
 * otherwise. CloneSamples then gives the samples and their properties new OIDs, attaches linked
 * recipe results and joins the parts with '|' separators, in a layout that depends on the
 * clipboard key. UserInterface must run before ExecuteString, which reads the stored browser
 * control.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using System.Text;
    using Selratia.Biz.Datasets;
    using Selratia.Biz.Interfaces;
    using Selratia.BusinessObject;
    using Selratia.BusinessObject.Export;
    using Selratia.Ui.Message.Windows;
    using Selratia.Library.Backend.Abstractions.Interfaces;
    using Selratia.Services.Compressors;

    using DevExpress.XtraGrid.Views.Grid;

    using Ui = Selratia.Ui;

    public class CommandSampleClone : CommandBase
    {
        #region attributes

        /// <summary>
        /// Set by UserInterface. ExecuteString asks it whether the samples come from the database.
        /// </summary>
        private CtrlDataBrowser ctrlDataBrowser;

        #endregion

        #region construction

        public CommandSampleClone(string name) : base(name)
        {
        }

        #endregion

        #region methods

        public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
        {
            ctrlDataBrowser = theCtrlDataBrowser;
        }

        public string ExecuteString(GridView gv)
        {
            ExportSamples es = new();
            int[] selRows = gv.GetSelectedRows();

            //When is from database, only guids will be stored in the clipboard. The host will have to recall the sample by oid.
            if (ctrlDataBrowser.IsFromDatabase())
            {
                // Database samples are passed as OIDs only, each at the same index as its selected
                // row.
                Guid[] samples = new Guid[selRows.Length];
                for (int i = 0; i < selRows.Length; i++)
                {
                    SampleDS.SampleRow rr = (SampleDS.SampleRow) gv.GetDataRow(selRows[i]);
                    samples.SetValue(rr.Sample_OID, i);
                }

                es.AddSamples(samples);
            }
            else
            {
                //when this are simulator samples, the whole object wil be stored in the clipboard.
                foreach (int t in selRows)
                {
                    SampleDS.SampleRow rr = (SampleDS.SampleRow) gv.GetDataRow(t);
                    ISample sampleImpl = new SampleImpl((SampleBO) rr.Table.DataSet, rr);
                    es.AddSample(sampleImpl, true);
                }
            }

            // Errors raised inside CloneSamples are reported through this delegate as fatal
            // errors.
            OverrideFatalError fatalErrorAction = (exception) =>
                MessageBoxHelper.Instance.FatalError(exception);

            return CloneSamples(es, fatalErrorAction, stringKeyForDataCheckClipBoard,
                DbInfo.GetXml());
        }

        /// <summary>
        /// Uses no instance state: the error handler, clipboard key and database info XML all
        /// arrive as parameters.
        /// </summary>
        public static string CloneSamples(ExportSamples exportSamples, OverrideFatalError sampleCloneErrorHandler,
            string stringKeyForDataCheckClipBoard, string dbInfoXml)
        {
            try
            {
                SampleBO sampleBo = exportSamples.SampleBO;
                ResultBO recipeResultBo = new ResultBO();

                // Column 0 holds each sample's OID before renumbering and column 1 its new OID,
                // with rows paired by position in sampleBo.Sample.
                Guid[,] guids = new Guid[sampleBo.Sample.Count, 2];
                int counter = 0;
                foreach (SampleDS.SampleRow sampleRow in sampleBo.Sample)
                {
                    // A physical sample with a recipe result merges that result's data into
                    // recipeResultBo; a sample without one adds nothing.
                    RecipeResultImpl rr =
                        (RecipeResultImpl) ColibriBusinessObjectFactory.GetRecipeResultByPhysicalSample(
                            sampleRow.Sample_OID);
                    if (rr != null)
                    {
                        recipeResultBo.Merge(rr.ResultBO);
                    }

                    guids[counter, 0] = sampleRow.Sample_OID;
                    counter++;
                }

                // Every sample in sampleBo receives a new OID here; the old values were recorded
                // in column 0 above.
                sampleBo.CreateNewGuids();

                // Example: samples S1 and S2 renumbered to N1 and N2 leave guids holding {S1, N1}
                // and {S2, N2}.
                for (int c = 0; c < sampleBo.Sample.Count; c++)
                {
                    guids[c, 1] = sampleBo.Sample[c].Sample_OID;
                }

                PropertiesBO propertiesBo = new PropertiesBO(exportSamples.GetCompressedXmlProperties());
                // A property whose Record_OID matches an old sample OID is re-pointed at the new
                // sample OID. Every property also gets a new sequential GUID, so no property OID
                // of the source is reused.
                foreach (PropertiesDS.PropertyRow propertyRow in propertiesBo.DataSet.Property)
                {
                    //if a physical sample have properties, update oid of properties record
                    for (int g = 0; g < sampleBo.Sample.Count; g++)
                    {
                        if (propertyRow.Record_OID == guids[g, 0])
                        {
                            propertyRow.Record_OID = guids[g, 1];
                        }
                    }

                    //and update oid of property
                    propertyRow.Property_OID = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
                }

                // For these two keys the string always has five fields: the key, the export's
                // compressed XML, the compressed results or an empty field, the compressed
                // properties and the database info XML.
                if ((stringKeyForDataCheckClipBoard == "{389DA011-80C6-4E83-9345-C258F026E991}") ||
                    (stringKeyForDataCheckClipBoard == "{9191E212-59E2-4091-8AF3-AE27412B93F9}"))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(stringKeyForDataCheckClipBoard);
                    sb.Append('|');
                    sb.Append(exportSamples.CompressedXml);
                    sb.Append('|');
                    if (recipeResultBo.Result.Count > 0)
                    {
                        sb.Append(StreamCompressor.Compress(recipeResultBo));
                    }

                    sb.Append('|');
                    sb.Append(propertiesBo.GetCompressedXML());
                    sb.Append('|');
                    sb.Append(dbInfoXml);
                    return sb.ToString();
                }
                else
                {
                    // For any other key, the samples are compressed from sampleBo with their new
                    // OIDs and no properties are written. The results field is left out entirely
                    // when there are none, giving three or four fields.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(stringKeyForDataCheckClipBoard);
                    sb.Append('|');
                    sb.Append(StreamCompressor.Compress(sampleBo));
                    if (recipeResultBo.Result.Count > 0)
                    {
                        sb.Append('|');
                        sb.Append(StreamCompressor.Compress(recipeResultBo));
                    }

                    sb.Append('|');
                    sb.Append(dbInfoXml);
                    return sb.ToString();
                }
            }
            catch (Exception exception)
            {
                // The handler receives the exception, and the method then returns an empty string.
                sampleCloneErrorHandler.Invoke(exception);
            }

            return "";
        }

        #endregion
    }
}
