/*
 * Queries the labsq web service for one key and turns each worklist entry into a QC job with its
 * standard, colour limits and physical samples; SendJob sends a job's measured values back.
 * GetJobCollection merges entries into the jobs returned by GetDBJobs, keyed by QC method name, so
 * repeated entries for one method add samples to one job. Both calls take credentials from
 * Connection and report service refusals and lookup problems through ErrorMessage on the passed
 * ExternalQCTalmeviaImpl.
 */
using System;
using System.Collections.Generic;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Framework.Interfaces;
using Selratia.ExternalQC.Talmevia.Biz;
using System.ServiceModel.Channels;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Print;
using Selratia.QC.Model;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;

namespace Selratia.ExternalQC.Talmevia.Adapter.Oban
{
    internal class TalmeviaExternalQCAdapter : Selratia.ExternalQC.Talmevia.Adapter.TalmeviaExternalQCAdapter
    {
        public TalmeviaExternalQCAdapter(ExternalQcTalmeviaConfiguration configuration, IColibriLogger logger) : base(configuration, logger) { }

        /// <summary>
        /// Returns null when the query throws, the response has no worklist, or any entry's
        /// standard cannot be resolved; otherwise it returns every mapped job.
        /// </summary>
        public override List<JobImpl> GetJobCollection(string key, ExternalQCTalmeviaImpl externalQcTalmeviaImpl, bool enforceNewUniqueJob)
        {
            var labsqsoapClient = new TalmeviaLabsQWebServiceSoapClient(binding, endpointAdress);

            queryWorklistRequest request = new queryWorklistRequest();
            request.Connection = this.Connection;
            request.Method = key;

            queryWorklistResponse response = null;

            try
            {
                response = labsqsoapClient.queryWorklist(request);
            }
            catch (System.Exception ex)
            {
                // An unreachable endpoint gets its own localized message; any other exception gets
                // the generic server error followed by the exception text. Either way response
                // stays null and the method returns null below.
                if (ex is System.ServiceModel.EndpointNotFoundException)
                {
                    externalQcTalmeviaImpl.ErrorMessage = Literals.Instance.GetLiteral("WRONG_WEBSERVICE_URL");
                }
                else
                {
                    externalQcTalmeviaImpl.ErrorMessage = Literals.Instance.GetLiteral("SERVER_ERROR") + Environment.NewLine + ex.Message;
                }
            }

            // A non-OK acknowledgement is recorded as the error, but a worklist in the same
            // response is still processed.
            if (response != null && response.Acknowledgement != ACKNOWLEDGEMENT_OK)
            {
                externalQcTalmeviaImpl.ErrorMessage = response.Acknowledgement;
            }

            if (response == null || response.Worklist == null)
                return null;

            // New jobs are added under their method name at the end of the loop, so a later entry
            // with the same Method finds the job built for an earlier one.
            MDictionary<string, JobImpl> jobMap = this.GetDBJobs(key, externalQcTalmeviaImpl);

            foreach (WorklistType worklist in response.Worklist)
            {
                string standardId = ""; string charge = ""; string materialNumber = "";

                // Unmatched names are ignored, a repeated name keeps its last value, and an absent
                // name leaves the empty string.
                foreach (InfoType infoType in worklist.Info)
                {
                    if (infoType.Name == INFO_STANDARD_ID)
                        standardId = infoType.Value;
                    else if (infoType.Name == INFO_CHARGE)
                        charge = infoType.Value;
                    else if (infoType.Name == INFO_MAT_K_BEZ)
                        materialNumber = infoType.Value;
                }

                ISample standard = null;

                IJob job;

                // For a known job only its dependent standard is looked up; name, properties and
                // limits stay as they are.
                if (jobMap.ContainsKey(worklist.Method))
                {
                    job = jobMap.Get(worklist.Method);
                    foreach (IDependentStandard s in job.DependentStandardList)
                    {
                        if (s.ID == standardId)
                        {
                            standard = s;
                            break;
                        }
                    }
                }
                else
                {
                    // A new job is a clone of the default job template, so it starts with the
                    // template's limits, which are replaced below only if characteristics arrive.
                    job = ColibriBusinessObjectFactory.GetDefaultJobTemplate().Clone(false);
                    job.SetFolderType(FolderType.QcJob);

                    // Name and ID both join key and method with an underscore: key 4711 and method
                    // M1 give 4711_M1.
                    job.Name = key + "_" + worklist.Method;
                    job.ID = key + "_" + worklist.Method;
                    job.GetCustomProperty(JOB_LABSQ_NUMBER).TypedValue = worklist.OrderID;
                    job.GetCustomProperty(JOB_FA_NUMMER).TypedValue = key;
                    job.GetCustomProperty(JOB_BATCH_NUMBER).TypedValue = charge;

                    job.QCMethodName = worklist.Method;
                    // If no standard has this ID the job is still built and mapped, but the check
                    // after this branch ends the whole call.
                    standard = SampleImpl.GetStandardById(standardId);
                    if (standard != null)
                    {
                        job.AddDependentStandard((SampleImpl)standard);
                        // The material-number property gets the standard's ID, while the value
                        // read under INFO_MAT_K_BEZ goes to the material-name property.
                        job.GetCustomProperty(JOB_MATERIAL_NUMBER).TypedValue = standard.ID;
                        job.GetCustomProperty(JOB_MATERIAL_NAME).TypedValue = materialNumber;
                    }

                    if (worklist.Characteristic.Length > 0)
                    {
                        // With a non-empty characteristic list, all template limits are removed
                        // and one limit built from the characteristics takes their place.
                        foreach (ILimit limitToRemove in job.JobLimits)
                        {
                            job.RemoveJobLimit(limitToRemove.OID);
                        }

                        bool sampleLimitDefined = false;
                        bool totalDiffLimitDefined = false;

                        // Each bound starts at 1.0 and keeps it when its characteristic is absent:
                        // if only LIMIT_DELTA_L arrives with -0.4 and 0.6, the limit gets L bounds
                        // 0.4 and 0.6 and 1.0 for all a and b bounds.
                        double sampleLsigmaUpper = 1.0;
                        double sampleAsigmaUpper = 1.0;
                        double sampleBsigmaUpper = 1.0;

                        double sampleLsigmaLower = 1.0;
                        double sampleAsigmaLower = 1.0;
                        double sampleBsigmaLower = 1.0;

                        double totalDiff = 1.0;

                        foreach (CharacteristicType characteristic in worklist.Characteristic)
                        {
                            // Set for every characteristic, so any non-empty list turns this flag
                            // on even if no ID matches. Unknown IDs are skipped and a repeated ID
                            // overwrites earlier values.
                            job.JobBeforeStandardLimits = true;

                            string characteristicId = characteristic.ID;
                            if (characteristicId == LIMIT_DELTA_E)
                            {
                                totalDiffLimitDefined = true;
                                totalDiff = characteristic.UpperLimit1;
                            }
                            else if (characteristicId == LIMIT_DELTA_L)
                            {
                                sampleLimitDefined = true;
                                sampleLsigmaUpper = characteristic.UpperLimit1;
                                sampleLsigmaLower = characteristic.LowerLimit1;
                            }
                            else if (characteristicId == LIMIT_DELTA_a)
                            {
                                sampleLimitDefined = true;
                                sampleAsigmaUpper = characteristic.UpperLimit1;
                                sampleAsigmaLower = characteristic.LowerLimit1;
                            }
                            else if (characteristicId == LIMIT_DELTA_b)
                            {
                                sampleLimitDefined = true;
                                sampleBsigmaUpper = characteristic.UpperLimit1;
                                sampleBsigmaLower = characteristic.LowerLimit1;
                            }
                        }

                        // One limit is added even when no ID matched; it then keeps whatever
                        // values AddJobLimit gave it.
                        ILimit limit = job.AddJobLimit(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);

                        if (totalDiffLimitDefined)
                        {
                            limit.SetDeltaECieLab(Math.Abs(totalDiff));
                        }

                        if (sampleLimitDefined)
                        {
                            // All bounds are stored as magnitudes, e.g. LowerLimit1 -0.8 becomes
                            // lL 0.8; all six are written once any of L, a or b was given.
                            limit.Sample_LimitsRow.lL = Math.Abs(sampleLsigmaLower);
                            limit.Sample_LimitsRow.la = Math.Abs(sampleAsigmaLower);
                            limit.Sample_LimitsRow.lb = Math.Abs(sampleBsigmaLower);

                            limit.Sample_LimitsRow.uL = Math.Abs(sampleLsigmaUpper);
                            limit.Sample_LimitsRow.ua = Math.Abs(sampleAsigmaUpper);
                            limit.Sample_LimitsRow.ub = Math.Abs(sampleBsigmaUpper);
                        }
                    }

                    jobMap.Add(job.QCMethodName, (JobImpl)job);
                }

                // One unresolved standard makes the whole call return null, even for entries
                // already processed.
                if (standard == null)
                {
                    externalQcTalmeviaImpl.ErrorMessage = Literals.Instance.GetLiteral("STANDARD_NOT_FOUND");
                    return null;
                }

                string sampleId = worklist.SampleNo.ToString();
                string durchfuehrungsId = worklist.ReplicationNo.ToString();

                // An entry whose sample and replication pair SampleExists reports as present adds
                // nothing to the job.
                if (standard != null && !this.SampleExists(job, sampleId, durchfuehrungsId))
                {
                    ISample sample = ColibriBusinessObjectFactory.CreatePhysicalSample();
                    // For SampleNo 3 and ReplicationNo 2 under key 4711, the name is 3_2 and the
                    // ID 4711_3_2.
                    sample.Name = sampleId + "_" + durchfuehrungsId;
                    sample.ID = key + "_" + sampleId + "_" + durchfuehrungsId;
                    sample.GetCustomProperty(SAMPLE_PROBE_ID).TypedValue = sampleId;
                    sample.GetCustomProperty(SAMPLE_DURCHFUEHR_ID).TypedValue = durchfuehrungsId;

                    ISample addedSample = job.AddPhysicalSample(true, sample, (SampleImpl)standard, false, false);
                    // Copying the ID keeps the key-based ID on the returned sample whether or not
                    // it is the object passed in.
                    addedSample.ID = sample.ID;
                }
            }

            return new List<JobImpl>(jobMap.Values);
        }

        /// <summary>
        /// Builds a new ConnectionType from the configuration on every read, so each request
        /// carries the configured schema, account, password and service.
        /// </summary>
        private ConnectionType Connection
        {
            get
            {
                return new ConnectionType()
                {
                    Schema = configuration.Schema,
                    Account = configuration.Account,
                    Password = configuration.Password,
                    Service = configuration.Service
                };
            }
        }

        /// <summary>
        /// Collects one ResultType per sample grid row that has a measurement compatible with the
        /// job's slot, across every dependent standard, and sends them together in one sendResult
        /// request.
        /// </summary>
        public override void SendJob(IJob job, ExternalQCTalmeviaImpl externalQcTalmeviaImpl)
        {
            // Loading is reset only at the end; an exception while building the request or from
            // sendResult propagates with Loading still true.
            externalQcTalmeviaImpl.Loading = true;

            var labsqsoapClient = new TalmeviaLabsQWebServiceSoapClient(binding, endpointAdress);

            sendResultRequest request = new sendResultRequest();

            Selratia.QC.Model.QcData jobQcData = new QcData(job);
            System.Collections.Generic.IEnumerator<Selratia.Biz.Interfaces.IDependentStandard> dependentStandardEnumerator = job.DependentStandardEnum;
            List<ResultType> resultTypes = new List<ResultType>();
            while (dependentStandardEnumerator.MoveNext())
            {
                Selratia.Biz.Interfaces.IDependentStandard standard = dependentStandardEnumerator.Current;
                Selratia.Biz.Interfaces.IResult result = job.GetResult(standard);

                foreach (Selratia.QC.Model.ResultGridData data in jobQcData.GetResultGridData(result.OID))
                {
                    if (data is Selratia.QC.Model.StandardGridData)
                        continue;

                    // Rows whose physical sample has no measurement compatible with the job's slot
                    // are left out of the request.
                    var spectrumMeas = data.ResultSequenceLine.PhysicalSample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(job.Slot, (ISpectrumConditions)null);
                    if (spectrumMeas == null)
                        continue;

                    ResultType resultType = new ResultType();
                    resultType.Instrument = spectrumMeas.SpectrumConditions.InstrumentType;
                    resultType.AcqTime = spectrumMeas.Date;
                    resultType.AcqUser = spectrumMeas.UserName;

                    // Joins five fields with semicolons: the JOB_FA_NUMMER property, the
                    // JOB_LABSQ_NUMBER property, the QC method name and the sample's
                    // SAMPLE_PROBE_ID and SAMPLE_DURCHFUEHR_ID properties; a missing property
                    // object leaves its segment empty.
                    string ItemName = job.GetCustomProperty(JOB_FA_NUMMER).AsString + ";"
                        + job.GetCustomProperty(JOB_LABSQ_NUMBER)?.ToString() + ";"
                        + job.QCMethodName + ";"
                        + data.ResultSequenceLine.PhysicalSample.GetCustomProperty(SAMPLE_PROBE_ID)?.ToString() + ";"
                        + data.ResultSequenceLine.PhysicalSample.GetCustomProperty(SAMPLE_DURCHFUEHR_ID)?.ToString();
                    resultType.Item = ItemName;

                    // Each column contributes an ID entry followed by a Value entry, so three
                    // columns give six entries: ID at 0, 2 and 4, the values at 1, 3 and 5.
                    ResultValueType[] resultValues = new ResultValueType[Columns.Length * 2];

                    int index = 0;

                    foreach (QCTableColumn columnProvider in Columns)
                    {
                        data.GetText(columnProvider);
                        resultValues[index] = new ResultValueType();
                        resultValues[index].ItemElementName = ItemChoiceType1.ID;
                        resultValues[index].Item = columnProvider.ColumnKey;
                        resultValues[index + 1] = new ResultValueType();
                        resultValues[index + 1].ItemElementName = ItemChoiceType1.Value;
                        resultValues[index + 1].Item = data.GetText(columnProvider);

                        index = index + 2;
                    }

                    resultType.ResultValue = resultValues;

                    resultTypes.Add(resultType);
                }
            }

            request.Connection = this.Connection;
            request.Result = resultTypes.ToArray();

            // All results go in this single request; with no qualifying rows an empty array is
            // sent.
            sendResultResponse response = labsqsoapClient.sendResult(request);

            if (response.Acknowledgement != ACKNOWLEDGEMENT_OK)
            {
                externalQcTalmeviaImpl.ErrorMessage = response.Acknowledgement;
            }

            externalQcTalmeviaImpl.Loading = false;
        }
    }
}
