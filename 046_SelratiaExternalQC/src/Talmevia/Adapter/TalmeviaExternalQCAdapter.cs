/*
 * Fetches QC worklists for one FA number from a SOAP web service, turns them into QC jobs with
 * standards, limits and physical samples, and sends measured results back to the same service.
 * GetJobCollection filters the worklists to the queried number and merges them with jobs already
 * stored under that number, found through GetDBJobs. It creates one job per QC method and adds
 * samples that SampleExists does not find. SendJob builds one result per measured sample row, with
 * one value per entry of Columns. Both calls report failures through ErrorMessage on the passed
 * ExternalQCTalmeviaImpl and return null or early, while the constructor throws when no URL is
 * configured.
 */
namespace Selratia.ExternalQC.Talmevia.Adapter
{
	using System;
	using System.ServiceModel;
	using System.Collections.Generic;
	using Selratia.Print;
	using Selratia.Framework.Interfaces;
	using Selratia.Framework.Collections;

	using Selratia.BusinessObject;
	using Selratia.Domain.Constants;
	using Selratia.Biz.Interfaces;
	using Selratia.Colorimetry;
	using Selratia.Localization.Abstractions;
	using Selratia.QC.Model;
	using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
	using Selratia.Domain.Interfaces.Biz.AppState;
	using Selratia.Biz.Spectrum;
	using Selratia.Biz.Datasets;
	using Selratia.ExternalQC.Talmevia.Adapter.Oban;
	using Selratia.Ui.Message.Windows;
	using Selratia.Biz.Sample;
	using Selratia.ExternalQC.Talmevia.Biz;

	/// <summary>
	/// Implements the QC service for Talmevia Labs
	/// </summary>
	public class TalmeviaExternalQCAdapter : ITalmeviaExternalQCAdapter
	{
		#region Fields

		/// <summary>
		/// Built once in the constructor and reused by the client that each call creates, so
		/// transport settings apply to every request.
		/// </summary>
		protected readonly BasicHttpBinding binding;
		protected readonly EndpointAddress endpointAdress;
		protected readonly ExternalQcTalmeviaConfiguration configuration;
		protected readonly IColibriLogger log;

		private const string HTTPS_LOWERCASE = "https";
		/// <summary>
		/// Any other Acknowledgement value in a response is copied verbatim into ErrorMessage.
		/// </summary>
		public const string ACKNOWLEDGEMENT_OK = "CREDENTIAL ACCEPTED";
		public const string WS_INTERFACE = "COLIBRI";
		
		/// <summary>
		/// Keys of custom properties written on jobs; GetDBJobs searches on the JOB_FA_NUMMER key,
		/// so created jobs are found again by later queries for the same FA number.
		/// </summary>
		protected const string JOB_FA_NUMMER = "JobFANummer";
		protected const string JOB_BATCH_NUMBER = "JobBatchNumber";
		protected const string JOB_LABSQ_NUMBER = "JobLABSQNumber";
		protected const string JOB_MATERIAL_NAME = "JobMaterialName";
		protected const string JOB_MATERIAL_NUMBER = "JobMaterialNumber";
		protected const string JOB_METHOD_ID = "JobMethodID";
		protected const string JOB_INSTRUMENT = "JobInstrument";
		/// <summary>
		/// Together these two properties identify a physical sample inside a job in SampleExists.
		/// </summary>
		protected const string SAMPLE_PROBE_ID = "SampleProbeID";
		protected const string SAMPLE_DURCHFUEHR_ID = "SampleDurchfuehrID";

		// Material information coming from Talmevia QC WebService
		public const string INFO_STANDARD_ID = "MAT_NR";
		/// <summary>
		/// Matched exactly against InfoType.Name in each worklist's Info entries.
		/// </summary>
		public const string INFO_FA_NUMBER = "FA_NUMBER";
		public const string INFO_CHARGE = "CHARGE";
		public const string INFO_MAT_K_BEZ = "MATKBEZ";
		public const string SAMPLE_ID = "SAMPLEID";
		
		// Material limits coming from Talmevia QC WebService
		public const string LIMIT_DELTA_E = "834";
		/// <summary>
		/// Matched against CharacteristicType.ID; characteristics with IDs not handled in the
		/// switch leave the limit values untouched.
		/// </summary>
		public const string LIMIT_DELTA_L = "831";
		public const string LIMIT_DELTA_a = "832";
		public const string LIMIT_DELTA_b = "833";
		public const string LIMIT_DELTA_CR = "835";
		
		/// <summary>
		/// Static cache filled on the first read of Columns, so every instance shares the array
		/// built from the configuration of whichever instance read it first.
		/// </summary>
		protected static IPrintGridColumn[] columns;

		/// <summary>
		/// Logger creation and the choice of adapter subclass are kept in one place, so callers
		/// receive only the interface.
		/// </summary>
		public static ITalmeviaExternalQCAdapter CreateTalmeviaExternalQCAdapter(ExternalQcTalmeviaConfiguration configuration)
		{
			IColibriLogger logger=ObjectFactory.CreateLogger(typeof(TalmeviaExternalQCAdapter));
			// A URL containing this host gets the subclass from the Oban namespace, and every
			// other URL gets this class.
			if (configuration.QcWebServiceUrl.Contains("oban.com"))
			{
				return new Talmevia.Adapter.Oban.TalmeviaExternalQCAdapter(configuration, logger);
			}
			return new TalmeviaExternalQCAdapter(configuration, logger);
		}
		
		/// <summary>
		/// Initialize a new instance of the <see cref="TalmeviaExternalQCAdapter"/> class.
		/// </summary>
		public TalmeviaExternalQCAdapter(ExternalQcTalmeviaConfiguration configuration, IColibriLogger logger)
		{
			log = logger;
			this.configuration = configuration;
			binding = new BasicHttpBinding();
			binding.Name = "TalmeviaLabsQWebService";
			// Buffer and message limits are raised to their maximum so that large worklist
			// responses are not rejected; 2147483647 equals int.MaxValue.
			binding.MaxBufferPoolSize = Int64.MaxValue;
			binding.MaxBufferSize = int.MaxValue;
			binding.MaxReceivedMessageSize = 2147483647;
			if (configuration.QcWebServiceUrl.ToLower().StartsWith(TalmeviaExternalQCAdapter.HTTPS_LOWERCASE))
			{
				// Transport mode encrypts the channel; plain http URLs keep the binding's default
				// security mode.
				binding.Security.Mode = BasicHttpSecurityMode.Transport;
			}
			
			// A blank URL stops construction with an ArgumentException whose text tells an
			// administrator where to configure it.
			if (string.IsNullOrWhiteSpace(configuration.QcWebServiceUrl))
			{
				log.Error("TalmeviaExternalQCAdapter configuration.QcWebServiceUrl: " + configuration.QcWebServiceUrl);
				throw new ArgumentException("TalmeviaExternalQC configuration missing! -> Define (as admin) in Settings: External QC Configuration Talmevia");
			}
			log.Info("configuration.QcWebServiceUrl: " + configuration.QcWebServiceUrl);
			// Stored with the binding; both are handed to LabsqSoapClientFactory on every call.
			endpointAdress = new EndpointAddress(configuration.QcWebServiceUrl);
		}
		
		/// <summary>
		/// Queries the web service and returns the collection of jobs found.
		/// Hits in the global database are preferred, when a method has already an existing job.
		/// </summary>
		/// <param name="key">The queried FA-number.</param>
		/// <param name="externalQcTalmeviaImpl">Error messages are written to its ErrorMessage.</param>
		/// <param name="enforceNewUniqueJob">Fails when jobs for the FA-number already exist.</param>
		/// <returns>A collection of global database jobs or newly generated jobs.</returns>
		virtual public List<JobImpl> GetJobCollection(string key, ExternalQCTalmeviaImpl externalQcTalmeviaImpl, bool enforceNewUniqueJob)
		{
			// A new client for each query, so no connection state is kept between calls.
			ILabsqSoapClient client = LabsqSoapClientFactory.CreateClient(this.binding, this.endpointAdress);
			QueryWorklistRequest request = new QueryWorklistRequest();
			request.Connection = this.Connection;
			request.Interface = WS_INTERFACE;
			// The code below reads each worklist's Info entries and Characteristic array from the
			// response.
			request.IncludeInformation = "X";
			request.IncludeCharacteristics = "X";
			request.AllSamplesAvailable = "X";
			QueryWorklistResponse response = null;

			// Exceptions are logged and turned into a localized ErrorMessage; response then stays
			// null, so the null check below returns null.
			try
			{
				this.log.Info("LabsQ: QueryWorklist request: " + SerializeForLog(request));
				response = client.QueryWorklist(request,key);
				this.log.Info("LabsQ: QueryWorklist response:  " + Newtonsoft.Json.JsonConvert.SerializeObject(response));
			}
			catch (Exception e)
			{
				this.log.Error(e.Message);
				if (e is EndpointNotFoundException)
				{
					externalQcTalmeviaImpl.ErrorMessage =  Literals.Instance.GetLiteral("WRONG_WEBSERVICE_URL");
				}
				else
				{
					externalQcTalmeviaImpl.ErrorMessage =  Literals.Instance.GetLiteral("SERVER_ERROR") + Environment.NewLine + e.Message;
				}
			}
			// A non-OK acknowledgement only records the message; if a Worklist came back it is
			// still processed, and later errors can overwrite the message.
			if (response != null && response.Acknowledgement != ACKNOWLEDGEMENT_OK)
			{
				externalQcTalmeviaImpl.ErrorMessage = response.Acknowledgement;
			}
			
			if (response == null || response.Worklist == null)
			{
				return null;
			}

			// Keeps only worklists whose FA_NUMBER info equals the key exactly, and skips
			// worklists without Info. If several FA_NUMBER entries exist, the last one wins.
			// Example: with key "4711", the value "4711" is kept and "04711" is dropped.
			List<WorklistType> worklistList = new List<WorklistType>();
			foreach (WorklistType worklist in response.Worklist)
			{
				string fa_number = "";
				if(worklist.Info != null) {
					foreach (InfoType info in worklist.Info)
					{
						if (info.Name == INFO_FA_NUMBER)
						{
							fa_number = info.Value;
						}
					}
					if (fa_number == key)
					{
						worklistList.Add(worklist);
					}
				}
			}

			if (worklistList.Count == 0)
			{
				externalQcTalmeviaImpl.ErrorMessage =  Literals.Instance.GetLiteral("FA_NR_NOT_FOUND");
				return null;
			}

			// Null means GetDBJobs found two stored jobs with the same method and has already set
			// ErrorMessage.
			MDictionary<string, JobImpl> dbJobDictionary = GetDBJobs(key, externalQcTalmeviaImpl);
			if (dbJobDictionary == null) return null;
			
			// With enforceNewUniqueJob, any stored job for this FA number rejects the whole query.
			if (enforceNewUniqueJob && dbJobDictionary.Count > 0 )
			{
				externalQcTalmeviaImpl.ErrorMessage = CustomerLiteralsResx.TalmeviaJobNotUnique;
				return null;
			}

			// Jobs are keyed by QC method, so several worklists with the same Method feed one job,
			// stored or newly created.
			foreach (WorklistType worklist in worklistList)
			{
				string standardId = "";
				string batch = "";
				string matKBez = "";
				string sampleId = "";

				// Names missing from Info leave their values empty, and a repeated name keeps its
				// last value.
				foreach (InfoType info in worklist.Info)
				{
					switch (info.Name)
					{
						case (INFO_STANDARD_ID): standardId = info.Value; break;
						case (INFO_CHARGE): batch = info.Value; break;
						case (INFO_MAT_K_BEZ): matKBez = info.Value; break;
						case (SAMPLE_ID): sampleId = info.Value; break;
					}
				}

				IJob job=null;
				ISample standard = null;
				if (dbJobDictionary.ContainsKey(worklist.Method))
				{
					// The stored job's standard is matched with leading zeros stripped on both
					// sides, so "000123" matches "123".
					job = dbJobDictionary.Get(worklist.Method);
					foreach(IDependentStandard saved in job.DependentStandardList)
					{
						if(saved.ID.TrimStart(new char[]{'0'}) == standardId.TrimStart(new char[]{'0'}))
						{
							standard = saved;
							break;
						}
					}
				}
				else
				{
					//create job
					job = ColibriBusinessObjectFactory.GetDefaultJobTemplate().Clone(false);
					// The new job takes "key_method" as both name and ID, so key "4711" with
					// method "COLOR" gives "4711_COLOR".
					job.SetFolderType(FolderType.QcJob);
					job.Name = key + "_" + worklist.Method;
					job.ID = key + "_" + worklist.Method;
					job.GetCustomProperty(JOB_LABSQ_NUMBER).TypedValue = worklist.OrderID;
					job.GetCustomProperty(JOB_FA_NUMMER).TypedValue = key;
					job.GetCustomProperty(JOB_BATCH_NUMBER).TypedValue = batch;
					job.QCMethodName = worklist.Method;
					job.GetCustomProperty(JOB_METHOD_ID).TypedValue = worklist.MethodID;
					job.GetCustomProperty(JOB_INSTRUMENT).TypedValue = worklist.Instrument;
					
					
					// get standard from db
					standard = SampleImpl.GetStandardById(standardId);
					if (standard != null)
					{
						job.AddDependentStandard((SampleImpl) standard,false);
						job.GetCustomProperty(JOB_MATERIAL_NUMBER).TypedValue = standard.ID.TrimStart(new char[]{'0'}); 
						job.GetCustomProperty(JOB_MATERIAL_NAME).TypedValue = matKBez;
					}

					// characteristics aka limits
					if (worklist.Characteristic.Length > 0)
					{
						// Limits copied from the template are removed so that only the service's
						// characteristics define the job's limits.
						foreach (ILimit limit in job.JobLimits)
						{
							job.RemoveJobLimit(limit.OID);
						}

						bool hasNonDeltaAttributeLimits = false;
						bool hasDeltaALimits = false;
					
						// Bounds of 1 stand in for any L, a or b characteristic that is absent.
						// Example: only 831 arrives, with upper 2 and lower -1.5, which gives uL 2
						// and lL 1.5, while a and b keep 1 for both bounds.
						double lUpperLimit = 1;
						double aUpperLimit = 1;
						double bUpperLimit = 1;
						double lLowerLimit = 1;
						double aLowerLimit = 1;
						double bLowerLimit = 1;
						double deltaELimit = 1;

						foreach (CharacteristicType characteristic in worklist.Characteristic)
						{
							// Set once for each characteristic; the result matches setting it once
							// whenever the array is non-empty.
							job.JobBeforeStandardLimits = true;
							string id = characteristic.ID;
							switch(id)
							{
								case LIMIT_DELTA_E:
									hasDeltaALimits = true;
									deltaELimit = characteristic.UpperLimit1;
									break;
								
								case LIMIT_DELTA_L:
									hasNonDeltaAttributeLimits= true;
									lUpperLimit = characteristic.UpperLimit1;
									lLowerLimit = characteristic.LowerLimit1;
									break;
								
								case LIMIT_DELTA_a:
									hasNonDeltaAttributeLimits = true;
									aUpperLimit = characteristic.UpperLimit1;
									aLowerLimit = characteristic.LowerLimit1;
									break;
							
								case LIMIT_DELTA_b:
									hasNonDeltaAttributeLimits = true;
									bUpperLimit = characteristic.UpperLimit1;
									bLowerLimit = characteristic.LowerLimit1;
									break;
							}
						}
						
						// A single limit on the default coordinate calculation condition holds
						// every value below.
						ILimit colibriLimit = job.AddJobLimit(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);

						if(hasDeltaALimits)
						{
							// Stored as a magnitude, so a negative value from the service becomes
							// positive.
							colibriLimit.SetDeltaECieLab(Math.Abs(deltaELimit));
						}

						if (hasNonDeltaAttributeLimits)
						{
							// Lower bounds are also stored as magnitudes, so -1.5 becomes lL 1.5.
							colibriLimit.Sample_LimitsRow.lL = Math.Abs(lLowerLimit);
							colibriLimit.Sample_LimitsRow.la = Math.Abs(aLowerLimit);
							colibriLimit.Sample_LimitsRow.lb = Math.Abs(bLowerLimit);
							colibriLimit.Sample_LimitsRow.uL = Math.Abs(lUpperLimit);
							colibriLimit.Sample_LimitsRow.ua = Math.Abs(aUpperLimit);
							colibriLimit.Sample_LimitsRow.ub = Math.Abs(bUpperLimit);
						}
					}

					// Registers the new job so that later worklists with the same method reuse it
					// and the job appears in the returned list.
					dbJobDictionary.Add(job.QCMethodName, (JobImpl)job);
				}

				if (standard == null)
				{
					// A missing standard discards the whole query, including jobs created so far;
					// the ID is appended to the lookup key passed to GetLiteral.
					externalQcTalmeviaImpl.ErrorMessage =  Literals.Instance.GetLiteral("STANDARD_NOT_FOUND\nID: " + standardId);
					return null;
				}

				// Sample and replication numbers are cast to int before they become strings, so 3
				// and 1 produce the name "3_1" below.
				int sampleNoInt = (int)worklist.SampleNo;
				string sampleNo = sampleNoInt.ToString();
				int replInt = (int)worklist.ReplicationNo;
				string repl = replInt.ToString();
				
				// ignore sample if already exists
				if (standard != null && !SampleExists(job, sampleNo,repl))
				{
					//Samples are identified by PROBE_ID and DURCHFUEHR_ID. So we store them as custom values.
					//The ID is mapped to SAMPLEID, since it is unique and will be resent
					//physical samples have to have the same properties
					ISample sample = ColibriBusinessObjectFactory.CreatePhysicalSample();
					// Name and custom properties come from the numbers, while the ID is the
					// service's SAMPLEID, so the service can match results it receives later.
					sample.Name = sampleNo + "_" + repl;
					sample.ID = sampleId;
					sample.GetCustomProperty(SAMPLE_PROBE_ID).TypedValue = sampleNo;
					sample.GetCustomProperty(SAMPLE_DURCHFUEHR_ID).TypedValue = repl;

					// The added sample's ID is overwritten with SAMPLEID, so the job's sample
					// carries the service's identifier.
					job.AddPhysicalSample(true,sample,(SampleImpl)standard,false,false).ID = sample.ID;
				}
			}
			// Returns stored jobs as well as new ones, including stored jobs for this FA number
			// whose method had no worklist.
			return new List<JobImpl>(dbJobDictionary.Values);
		}

		/// <summary>
		/// Return connection information for the labsq web service
		/// </summary>
		private ConnectionType Connection
		{
			get
			{
				// A fresh ConnectionType built from the configuration on each access, used by both
				// the query and the send request.
				return new ConnectionType()
				{
					Schema = configuration.Schema, Account = configuration.Account,
					Password = configuration.Password, Service = configuration.Service
				};
			}
		}

		/// <summary>
		/// Serializes a request for logging with the connection password hidden
		/// </summary>
		private static string SerializeForLog(object request)
		{
			// JObject.FromObject builds a separate token tree, so masking the password here leaves
			// the request that is actually sent unchanged.
			Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.FromObject(request);
			Newtonsoft.Json.Linq.JToken password = json.SelectToken("Connection.Password");
			if (password != null)
			{
				password.Replace("***");
			}
			return json.ToString(Newtonsoft.Json.Formatting.None);
		}

		/// <summary>
		/// Get jobs from global database for specific folder
		/// </summary>
		/// <param name="fpNummer">The queried FA-number</param>
		/// <param name="externalQcTalmeviaImpl">Error messages are written to its ErrorMessage</param>
		/// <returns>The jobs found, keyed by QC method name, or null if a method has several jobs.</returns>
		protected MDictionary<string, JobImpl> GetDBJobs(string fpNummer,ExternalQCTalmeviaImpl externalQcTalmeviaImpl)
		{
			IJobSearchItemList jobSearchItemList = ColibriBusinessObjectFactory.CreateJobSearchItemList();

			// Adds one search criterion for each job custom property type whose ID is
			// JOB_FA_NUMMER, with the FA number as its value.
			IEnumerator<ICustomPropertyType> customPropertyTypeEnum = ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForJob();

			short rowNumber = 0;

			while (customPropertyTypeEnum.MoveNext())
			{
				ICustomPropertyType cpt = customPropertyTypeEnum.Current;
				
				if (cpt.ID==TalmeviaExternalQCAdapter.JOB_FA_NUMMER)
				{
					jobSearchItemList.GetJobSearchDS().CustomProperties.AddCustomPropertiesRow(rowNumber, cpt.ID, fpNummer);
					rowNumber++;
				}
			}

			jobSearchItemList.Search(false, false, false, true);
			MDictionary<string,JobImpl> jobDic = new MDictionary<string,JobImpl>();
			foreach (JobSearchDS.SearchResultRow resultRow in jobSearchItemList.GetJobSearchDS().SearchResult)
			{
				// Result rows whose job can no longer be loaded are skipped.
				IJob job = ColibriBusinessObjectFactory.GetJobIfExists(resultRow.Folder_OID);
				if (job != null)
				{
					// Two stored jobs with the same QC method make the key ambiguous, so the
					// method reports an error and returns null.
					if (jobDic.ContainsKey(job.QCMethodName))
					{
						externalQcTalmeviaImpl.ErrorMessage =  Literals.Instance.GetLiteral("MULTIPLE_JOBS_FOR_METHOD_FOUND");
						return null;
					}
					else
					{
						jobDic.Add(job.QCMethodName,(JobImpl)job);
					}
				}
			}
			return jobDic;
		}
		
		/// <summary>
		/// Gets a value indicating whether this sample already exists in this job
		/// </summary>
		/// <param name="job">Checked Job</param>
		/// <param name="probeID">Checked ID</param>
		/// <param name="durchfuehrID">Checked Repeat ID</param>
		protected bool SampleExists(IJob job, string probeID, string durchfuehrID)
		{
			// Linear scan of the job's physical samples; a match needs both IDs to be equal as
			// strings.
			bool ret = false;
			foreach (ISample sample in job.PhysicalSamples)
			{
				string probe = (string) sample.GetCustomProperty(TalmeviaExternalQCAdapter.SAMPLE_PROBE_ID).TypedValue;
				string duer = (string) sample.GetCustomProperty(TalmeviaExternalQCAdapter.SAMPLE_DURCHFUEHR_ID).TypedValue;
				if (duer == durchfuehrID && probe == probeID)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Sends the result of job to the Talmevia web service.
		/// </summary>
		/// <param name="job">The job.</param>
		/// <param name="externalQcTalmeviaImpl">Error messages are written to its ErrorMessage</param>
		virtual public void SendJob(IJob job, ExternalQCTalmeviaImpl externalQcTalmeviaImpl)
		{
			// Loading is reset to false on every return path below.
			externalQcTalmeviaImpl.Loading = true;
			ILabsqSoapClient client = LabsqSoapClientFactory.CreateClient(this.binding, this.endpointAdress);
			SendResultRequest request = new SendResultRequest();

			// QcData supplies the grid rows of each result; rows of type StandardGridData describe
			// the standard itself and are skipped, so only sample rows are sent.
			QcData qcData = new QcData(job);
			IEnumerator<IDependentStandard> depEnum = job.DependentStandardEnum;
			List<ResultType> results = new List<ResultType>();
			while (depEnum.MoveNext())
			{
				IDependentStandard dep = depEnum.Current;
				IResult res = job.GetResult(dep);
				foreach (ResultGridData data in qcData.GetResultGridData(res.OID))
				{
					if (!(data is StandardGridData))
					{
						// Samples with no measurement compatible with the job's slot produce no
						// result.
						ISpectrumMeas measurement = data.ResultSequenceLine.PhysicalSample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(job.Slot,(ISpectrumConditions)null); 
						if (measurement != null)
						{
							ResultType result = new ResultType();
							result.Instrument =
								job.GetCustomProperty(JOB_INSTRUMENT).TypedValue.ToString();
							result.AcqTime = measurement.Date;
							result.AcqUser = ObjectFactory.Create<IUserState>().GetUserId();
							string sampleId = measurement.Sample.ID;
							result.SampleID = sampleId;
							//Each Sample is already measured at the Talmevia WebService, so we are always
							//the item number 1. Subsequent measurements, that are automatically uploaded to 
							//the web service after clicking "Done measuring" 
							//do not trigger any further actions at Talmevia, so we should send it to the web service
							//anyway. However, Talmevia really wants the ItemNo Attribute in the message.
							result.ItemNo = 1;
							// XmlSerializer writes an optional value type only when its Specified
							// flag is true, so without this line ItemNo would be left out of the
							// message.
							result.ItemNoSpecified = true;
							
							
							result.Method = job.QCMethodName;
							result.MethodID =
								job.GetCustomProperty(JOB_METHOD_ID).TypedValue.ToString();
							// One name and value pair for each entry of Columns, in the order of
							// Columns; each name is the column key and each value the grid row's
							// text.
							ResultValueType[] resultValueTypes = new ResultValueType[Columns.Length];
							int i = 0;
							foreach (QCTableColumn column in Columns)
							{
								string value = data.GetText(column);
								resultValueTypes[i] = new ResultValueType();
								resultValueTypes[i].Name = column.ColumnKey;
								resultValueTypes[i].Value = (data.GetText(column));
								i++;
							}

							result.ResultValue = resultValueTypes;
							results.Add(result);
						}
					}
				}
			}

			request.Connection = this.Connection;
			request.Result = results.ToArray();

			// ToArray never returns null, so this check only catches a job with no measured sample
			// rows, which sends nothing.
			if (request.Result == null || request.Result.Length == 0)
			{
				externalQcTalmeviaImpl.ErrorMessage =  Literals.Instance.GetLiteral("NO_DATA_SEND");
				externalQcTalmeviaImpl.Loading = false;
				return;
			}

			SendResultResponse response = null;

			try
			{
				log.Info(SerializeForLog(request));
				// Failures are logged and turned into a localized ErrorMessage, and the method
				// returns without a success message.
				response = client.SendResult(request);
				log.Info(Newtonsoft.Json.JsonConvert.SerializeObject(response));
			}
			catch (Exception e)
			{
				log.Error(e.Message);
				if (e is EndpointNotFoundException)
				{
					externalQcTalmeviaImpl.ErrorMessage =  Literals.Instance.GetLiteral("WRONG_WEBSERVICE_URL");
				}
				else 
				{
					externalQcTalmeviaImpl.ErrorMessage =  Literals.Instance.GetLiteral("SERVER_ERROR") + Environment.NewLine + e.Message;
				}
				externalQcTalmeviaImpl.Loading = false;
				return;
			}

			// A null response skips this branch and also the message check below, so it ends with
			// the success message.
			if (response != null && response.Acknowledgement != ACKNOWLEDGEMENT_OK)
			{
				externalQcTalmeviaImpl.ErrorMessage = response.Acknowledgement;
				externalQcTalmeviaImpl.Loading = false;
			}
			else
			{
				if (response?.Message != null)
				{
					foreach (string message in response.Message)
					{
						// A message starting with "error", in any case, counts as failure; the
						// first such message becomes ErrorMessage.
						if (!string.IsNullOrWhiteSpace(message) &&
						    message.ToLowerInvariant().StartsWith("error"))
						{
							externalQcTalmeviaImpl.ErrorMessage = message;
							externalQcTalmeviaImpl.Loading = false;
							return;
						}
					}
				}
				externalQcTalmeviaImpl.Loading = false;
				MessageBoxHelper.Instance.Information(Literals.Instance.GetLiteral("QC_JOBS_SUCCESSFULLY_SENT"));
			}
		}
		
		/// <summary>
		/// Print Columns to Define which Attributes are Sent
		/// </summary>
		public IPrintGridColumn[] Columns
		{
			get
			{
				if (columns == null)
				{
					// A comma-separated list of column keys, split without trimming, so "L,a"
					// yields "L" and "a", and " a" is looked up with its leading space.
					string attrList = configuration.QcAttributes as string;
					if (string.IsNullOrEmpty(attrList))
					{
						columns = DEFAULT_COLUMNS;
					}
					else
					{
						string[] attributes = attrList.Split(',');
						List<IPrintGridColumn> cols = new List<IPrintGridColumn>();
						foreach (string attribute in attributes)
						{
							// Each key is resolved through QCTableColumn.GetByKey; SendJob later
							// reads every column as a QCTableColumn.
							IPrintGridColumn col = QCTableColumn.GetByKey(attribute);
							cols.Add(col);
						}
						columns = cols.ToArray();
					}
				}
				return columns;
			}
		}

		/// <summary>
		/// Default order is L, a and b coordinates, then dL, da, db and dE differences, then two
		/// transparency values; this order becomes the order of the ResultValue entries.
		/// </summary>
		protected static readonly IPrintGridColumn[] DEFAULT_COLUMNS = {
			new QCTableColumn(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L), QC_ATTRIBUTE_TYPE.COORD),
			new QCTableColumn(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.a), QC_ATTRIBUTE_TYPE.COORD),
			new QCTableColumn(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.b), QC_ATTRIBUTE_TYPE.COORD),
			new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL), QC_ATTRIBUTE_TYPE.LIMIT),
			new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.da), QC_ATTRIBUTE_TYPE.LIMIT),
			new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.db), QC_ATTRIBUTE_TYPE.LIMIT),
			new QCTableColumn(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE), QC_ATTRIBUTE_TYPE.LIMIT),
			new QCTableColumn(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "CONTRAST", QC_ATTRIBUTE_TYPE.OTHER),
			new QCTableColumn(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "DELTA_CONTRAST", QC_ATTRIBUTE_TYPE.OTHER)
		};

		#endregion
	}
}
