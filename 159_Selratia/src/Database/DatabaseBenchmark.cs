/*
 * Measures database responsiveness in two independent ways: PingDatabase works out the server host
 * from the persistence manager's connection string and averages ICMP round-trip times, while
 * Throughput times an insert, select, update and delete cycle against the sample tables through
 * SampleDO. Throughput builds each test record from the embedded sampleBOData XML. It keeps every
 * inserted record in a list that the later phases pick from at random, and it deletes all of them
 * at the end. Each of the first three phases stops after its loop count or after a quarter of
 * MaxRuntimeSecs, whichever comes first. Results sit in fields and are read through the rating
 * properties once Throughput has returned, so MaxRuntimeSecs must be set before the call.
 */
using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Threading;
using Microsoft.Data.SqlClient;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;

namespace Selratia.Database
{
	public class DatabaseBenchmark
	{
		/// <summary>
		/// Echo requests sent per PingDatabase call; PING_TIMEOUT is the wait per request in
		/// milliseconds.
		/// </summary>
		private const int NUMBER_OF_PINGS = 10;
		private const int PING_TIMEOUT = 2000;

        /// <summary>
        /// Upper bound on inserted records; the select and update phases are capped by it too,
        /// because they loop at most insertLoops times.
        /// </summary>
        private const int NUMBER_OF_SAMPLE_LOOPS = 500;
		private const int MAX_RUNTIME_SECS = 120;

		/// <summary>
		/// Results written only by Throughput and exposed through the read-only properties;
		/// insertLoops also serves as the insert phase's loop counter and as the bound and random
		/// range of the later phases.
		/// </summary>
		private double insertThroughputRating;
		private double selectThroughputRating;
		private double updateThroughputRating;
		private double deleteThroughputRating;
		private int selectBitsPerSecond;
		private int insertBitsPerSecond;
		private int insertLoops;
		private int selectLoops;
		private int updateLoops;
		private int totalTimeMillis;

        /// <summary>
        /// Resolved once per type from the service locator; it is null when no ObjectFactory is
        /// available, which is why the call site uses ?.
        /// </summary>
        private static readonly Selratia.Framework.Interfaces.IColibriLogger log = 
            Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Selratia.Framework.Interfaces.IColibriLogger>();

		/// <summary>
		/// Returns -1 if host unreachable, -2 if connectionstring is no valid DB-Connectionstring, and the average Ping-Time otherwise.
		/// </summary>
		public int PingDatabase()
		{
			// Kept as a long so the PingReply.RoundtripTime values can be summed before the final
			// int cast.
			long averageRoundtripTime;

			try
			{
				IList roundtripTimes = new ArrayList();

				// extract host from connection string
				string dataBaseHost;
				// A connection string starting with http in any letter case is parsed as a URL and
				// only its host is used; anything else is handed to SqlConnection, and any failure
				// on either path lands in the catch and yields -2.
				if (SelratiaPersistenceManager.Instance.ConnectionString.ToLower().StartsWith("http"))
				{
					Uri connectionString = new Uri(SelratiaPersistenceManager.Instance.ConnectionString);
					dataBaseHost = connectionString.Host;
				}
				else
				{
					// Opens a real connection only to read DataSource, so the server must accept
					// the login; if Open throws, the result is -2 rather than -1.
					SqlConnection myConnection = new SqlConnection(SelratiaPersistenceManager.Instance.ConnectionString);
					myConnection.Open();
					// Lowercased so the "(local)" comparison below matches however the data source
					// was written.
					dataBaseHost = myConnection.DataSource.Trim().ToLower();
					myConnection.Close();
				}

				// Cuts the data source down to the host part, e.g. "srv01\sqlexpress,1433" becomes
				// "srv01".
				char[] forbiddenChars = new char[] {',', ';', '/', '\\', ':'};
				int index = dataBaseHost.IndexOfAny(forbiddenChars);
				if (index != -1)
					dataBaseHost = dataBaseHost.Substring(0, index);
                
				// translate local database-server to localhost for the "Ping" to work
				if (dataBaseHost == "(local)")
					dataBaseHost = "localhost";

				// ping database
                Ping pingSender = new Ping();
                // 1 KB payload filled with a repeating 0 to 255 byte pattern, sent with every echo
                // request.
                byte[] buffer = new byte[1024];
				for (int i = 0; i < buffer.Length; i++)
					buffer[i] = (byte)(i % 256);
				// Failed or timed-out replies are simply not recorded, and the 100 ms pause
				// follows only a success, so an unreachable host can take about 10 × 2 s = 20 s
				// before -1 is returned.
				for (int i = 0; i < NUMBER_OF_PINGS; i++ )
				{
					PingReply reply = pingSender.Send(dataBaseHost, PING_TIMEOUT, buffer);
					if (reply.Status == IPStatus.Success)
					{
						roundtripTimes.Add(reply.RoundtripTime);
						Thread.Sleep(100);
					}
				}
				// At least three successes are needed; e.g. replies of 3, 4 and 4 ms average to 11
				// / 3 = 3 by integer division, while two or fewer successes give -1.
				if (roundtripTimes.Count > 2)
				{
					averageRoundtripTime = 0;
					foreach (long time in roundtripTimes)
					{
						averageRoundtripTime += time;
					}
					averageRoundtripTime /= roundtripTimes.Count;
				}
				else 
				{
					averageRoundtripTime = -1;
				}
			}
			catch (Exception ex)
			{
				// Exceptions from URL parsing, opening the connection or pinging all end here, so
				// the method does not throw; logging is skipped when no logger exists.
				averageRoundtripTime = -2;
                log?.Error(ex.Message, ex);
			}

			return (int)averageRoundtripTime;
		}

		/// <summary>
		/// Runs four phases in a fixed order: inserts create the records that the select and update
		/// phases pick from, and the delete phase removes them, so the phases cannot be reordered.
		/// Only the data-layer calls are timed, as DateTime tick differences (10,000 ticks per
		/// millisecond), not XML parsing or record setup.
		/// </summary>
		public void Throughput()
		{
			SampleDO dataLayer = new SampleDO();

			// Accumulated ticks per phase; saveTime also supplies the values written during
			// updates.
			long selectTime = 0;
			long insertTime = 0;
			long saveTime = 0;
			long deleteTime = 0;

			DateTime startTime = DateTime.Now;
            
			// Pool of every inserted record, used for random selects and updates and emptied by
			// the delete phase.
			ArrayList savedSamples = new ArrayList();
            
			// Stops at NUMBER_OF_SAMPLE_LOOPS inserts or after Math.Ceiling(MaxRuntimeSecs / 4.0)
			// seconds from startTime: 30 s with the default 120, ceil(2.5) = 3 s with 10. The
			// check runs before each insert, so the last one may finish past the limit.
			for (insertLoops = 0; (insertLoops < NUMBER_OF_SAMPLE_LOOPS) && (DateTime.Now.Subtract(startTime).TotalSeconds <= Math.Ceiling(MaxRuntimeSecs / 4.0)); insertLoops++)
			{
				SampleBO bo = GetDemoSampleBO();
                // The template carries fixed OIDs, so new GUIDs are needed before every save to
                // keep the inserted records distinct.
                bo.CreateNewGuids();
				DateTime timer = DateTime.Now;
				long insertTimer = timer.Ticks;
				dataLayer.SaveSamples(bo);
				insertTime += DateTime.Now.Ticks - insertTimer;

				savedSamples.Add(bo);
			}

			DateTime timeOfSelect = DateTime.Now;
			Random random = new Random();

			// At most insertLoops outer iterations within its own quarter of the budget, counted
			// from timeOfSelect; if nothing was inserted, the loop does not run.
			for (int loop = 0; (loop < insertLoops) && (DateTime.Now.Subtract(timeOfSelect).TotalSeconds <= Math.Ceiling(MaxRuntimeSecs / 4.0)); loop++)
			{
				// Four lookups per outer iteration while selectLoops counts outer iterations,
				// which is why the select bit-rate formula multiplies by 4.
				for (int i = 0; i < 4; i++)
				{
					SampleDS sample = new SampleDS();
					// Reads the Sample_OID of a randomly chosen saved record, i.e. the GUID
					// assigned before it was inserted.
					Guid sampleOID = ((SampleDS)savedSamples[random.Next(insertLoops)]).Sample[0].Sample_OID;
					DateTime timer = DateTime.Now;
					long selectTimer = timer.Ticks;
					dataLayer.GetSample(sample, sampleOID);
					selectTime += DateTime.Now.Ticks - selectTimer;
				}
				selectLoops++;
			}

			DateTime timeOfUpdate = DateTime.Now;
			// Bounded by insertLoops and a quarter of the budget from timeOfUpdate; records are
			// picked with replacement, so one record may be updated several times and another not
			// at all.
			for (int i = 0; (i < insertLoops) && ((DateTime.Now.Subtract(timeOfUpdate)).TotalSeconds <= Math.Ceiling(MaxRuntimeSecs / 4.0)); i++)
			{
				SampleDS sample = (SampleDS)savedSamples[random.Next(savedSamples.Count)];
				// Writes the running saveTime into several columns so each save carries changed
				// values, and the first iteration writes 0; this relies on the template having at
				// least two SolidRecipe rows and a Spectrum and Sample_Limits row.
				sample.Sample[0].ID = Convert.ToString(saveTime);
				sample.Spectrum[0].XData = Convert.ToString(saveTime);
				sample.Sample_Limits[0].la = saveTime;
				sample.SolidRecipe[0].Concentration = saveTime;
				sample.SolidRecipe[1].Concentration = saveTime;

				DateTime timer = DateTime.Now;
				long saveTimer = timer.Ticks;
				dataLayer.SaveSamples(sample);
				saveTime += DateTime.Now.Ticks - saveTimer;

				updateLoops++;
			}

			// No time limit here: every saved record is removed from the pool in random order, its
			// Sample row marked deleted, and the record passed to SaveSamples.
			while (savedSamples.Count > 0)
			{
				int index = random.Next(savedSamples.Count);
				SampleBO bo = (SampleBO)savedSamples[index];
				savedSamples.RemoveAt(index);

				bo.Sample[0].Delete();
				DateTime timer = DateTime.Now;
				long deleteTimer = timer.Ticks;
				dataLayer.SaveSamples(bo);
				deleteTime += DateTime.Now.Ticks - deleteTimer;
			}

			// Released only after all four phases, since every phase uses the same data-layer
			// instance.
			dataLayer.Dispose();

			// Each rating divides a loop count, scaled by fixed factors and 1,000,000, by elapsed
			// ticks; e.g. 500 inserts over 50,000,000 ticks (5 s) give 500 × 68 × 1,000,000 /
			// 50,000,000 = 680, and the next line gives 500 × 80,000 × 1,000,000 / 50,000,000 =
			// 800,000,000 before the int cast.
			insertThroughputRating = (double)insertLoops * 4 * 17 * 10000 * 100 / insertTime;
			insertBitsPerSecond = (int)((double)insertLoops * 80000 * 10000 * 100 / (double)insertTime);
			selectThroughputRating = (double)selectLoops * 22 * 10000 * 100 / selectTime;
			selectBitsPerSecond = (int)((double)selectLoops * 4 * 80000 * 10000 * 100 / (double)selectTime);
			updateThroughputRating = (double)updateLoops * 8 * 10000 * 100 / (double)saveTime;

			// Uses insertLoops because the delete phase removes every inserted record.
			deleteThroughputRating = (double)insertLoops * 4 * 19 * 10000 * 100 / deleteTime;
			// Ticks divided by 10,000 give milliseconds; the sum covers insert, select and delete
			// time, not update time.
			totalTimeMillis = (int)((insertTime + selectTime + deleteTime)  / 10000);
		}
		
        /// <summary>
        /// All read 0 until Throughput has run, then hold the results of the latest run.
        /// </summary>
        public double SelectThroughputRating { get { return selectThroughputRating; } }
		public double InsertThroughputRating { get { return insertThroughputRating; } }
		public double UpdateThroughputRating { get { return updateThroughputRating; } }
		public double DeleteThroughputRating { get { return deleteThroughputRating; } }
		public int SelectBitsPerSecond { get { return selectBitsPerSecond; } }
		public int InsertBitsPerSecond { get { return insertBitsPerSecond; } }
		/// <summary>
		/// Number of records inserted, which equals the number deleted.
		/// </summary>
		public int Loops {get{return insertLoops;}}
		public int TotalTimeMillis {get{return totalTimeMillis;}}

		/// <summary>
		/// Default total budget of 120 seconds, split into quarters for the insert, select and
		/// update phases.
		/// </summary>
		private int maxRuntimeSecs = 120;
		public int MaxRuntimeSecs
		{
			get
			{
				return this.maxRuntimeSecs;
			}
			set
			{
				this.maxRuntimeSecs = value;
			}
		}


        /// <summary>
        /// Parses the embedded XML on every call, so each insert starts from an unmodified copy.
        /// </summary>
        private static SampleBO GetDemoSampleBO()
        {
            SampleBO sampleBO = new SampleBO();

            sampleBO.ReadXml(new System.Xml.XmlTextReader(new System.IO.StringReader(sampleBOData)));
            return sampleBO;
        }

        /// <summary>
        /// Template data set with one Sample row, five SolidRecipe rows, two Sample_Spectrum links,
        /// two Spectrum rows sharing one SpectrumConditions row, and one Sample_Limits row, all
        /// keyed to the same Sample_OID.
        /// </summary>
        static string sampleBOData = @"<SampleDS xmlns=""http://tempuri.org/SampleDS.xsd"">
  <Sample>
    <Sample_OID>681c32b8-617a-422e-9228-60fb17bf7696</Sample_OID>
    <SampleType>5</SampleType>
    <Name>2080</Name>
    <Memo />
    <Contrast>2.1382053105259171</Contrast>
    <Thickness>0.05</Thickness>
    <Viscosity>0</Viscosity>
    <Topcoat>0</Topcoat>
    <Titer>0</Titer>
    <Technology>8</Technology>
    <Contact>1</Contact>
    <L>40.376864387394669</L>
    <a>42.944054527968092</a>
    <b>22.169427413610844</b>
    <C>48.328825054499895</C>
    <h>27.304580643483739</h>
    <Offset_L>0</Offset_L>
    <Offset_a>0</Offset_a>
    <Offset_b>0</Offset_b>
    <Offset_C>0</Offset_C>
    <Offset_h>0</Offset_h>
    <Offset_Gloss>0</Offset_Gloss>
    <CreationDate>2006-11-29T09:06:26.663+01:00</CreationDate>
    <ModificationDate>2006-11-29T09:06:26.663+01:00</ModificationDate>
    <ColorPreview>-5308377,-5570522</ColorPreview>
    <SelectedCalibration>false</SelectedCalibration>
    <BatchAmount>100</BatchAmount>
    <Metallic>false</Metallic>
    <BreakdownLevel>100</BreakdownLevel>
    <ID />
    <Status>0</Status>
    <Concentration>0</Concentration>
  </Sample>
  <SolidRecipe>
    <SolidRecipe_OID>2395a6c3-7cf3-43e2-9d6f-f38198278f59</SolidRecipe_OID>
    <Sample_OID>681c32b8-617a-422e-9228-60fb17bf7696</Sample_OID>
    <Sequence>1</Sequence>
    <Ingredient_OID>64123001-c6a0-4223-acf7-94e326e6525e</Ingredient_OID>
    <Ingredient_Type>1</Ingredient_Type>
    <IngredientName>Binder</IngredientName>
    <Concentration>86.0777731416555</Concentration>
    <FormulationConcentration>86.0777731416555</FormulationConcentration>
    <FormulationConcentration_1>0</FormulationConcentration_1>
    <ExpertRating>0</ExpertRating>
    <IngredientBindConc>100</IngredientBindConc>
    <IngredientConc>0</IngredientConc>
    <IngredientDensity>1</IngredientDensity>
    <Unit>1</Unit>
    <IsFixed>false</IsFixed>
    <IngredientPrice>0.00</IngredientPrice>
    <ColorIndex />
    <ColorPreview>-1, -3359813</ColorPreview>
    <Ingredient_ColorGroup>0</Ingredient_ColorGroup>
    <ConcentrationFactor>1</ConcentrationFactor>
  </SolidRecipe>
  <SolidRecipe>
    <SolidRecipe_OID>0bde751c-2b37-4597-911c-c07e2931aaa5</SolidRecipe_OID>
    <Sample_OID>681c32b8-617a-422e-9228-60fb17bf7696</Sample_OID>
    <Sequence>2</Sequence>
    <Ingredient_OID>07ca18f7-b327-4b03-8e28-83907b13601e</Ingredient_OID>
    <Ingredient_Type>2</Ingredient_Type>
    <IngredientName>_White Base</IngredientName>
    <Concentration>5.0974477775657361</Concentration>
    <FormulationConcentration>5.0974477775657361</FormulationConcentration>
    <FormulationConcentration_1>0</FormulationConcentration_1>
    <ExpertRating>0</ExpertRating>
    <IngredientBindConc>0</IngredientBindConc>
    <IngredientConc>100</IngredientConc>
    <IngredientDensity>1</IngredientDensity>
    <Unit>1</Unit>
    <IsFixed>false</IsFixed>
    <IngredientPrice>0.00</IngredientPrice>
    <ColorIndex />
    <ColorPreview>-1, -7299673</ColorPreview>
    <Ingredient_ColorGroup>9</Ingredient_ColorGroup>
    <ConcentrationFactor>1</ConcentrationFactor>
  </SolidRecipe>
  <SolidRecipe>
    <SolidRecipe_OID>ad1c7c4a-3423-4c3b-b95a-8a38004ce010</SolidRecipe_OID>
    <Sample_OID>681c32b8-617a-422e-9228-60fb17bf7696</Sample_OID>
    <Sequence>3</Sequence>
    <Ingredient_OID>326a71f1-6ce2-422b-9f73-5ddec3a43ddd</Ingredient_OID>
    <Ingredient_Type>2</Ingredient_Type>
    <IngredientName>_Black C-S</IngredientName>
    <Concentration>0</Concentration>
    <FormulationConcentration>0</FormulationConcentration>
    <FormulationConcentration_1>0</FormulationConcentration_1>
    <ExpertRating>0</ExpertRating>
    <IngredientBindConc>0</IngredientBindConc>
    <IngredientConc>100</IngredientConc>
    <IngredientDensity>1</IngredientDensity>
    <Unit>1</Unit>
    <IsFixed>false</IsFixed>
    <IngredientPrice>0.00</IngredientPrice>
    <ColorIndex />
    <ColorPreview>-15657961, -12631997</ColorPreview>
    <Ingredient_ColorGroup>8</Ingredient_ColorGroup>
    <ConcentrationFactor>1</ConcentrationFactor>
  </SolidRecipe>
  <SolidRecipe>
    <SolidRecipe_OID>7f86d33b-31e5-4bf5-b944-6afe02d270f4</SolidRecipe_OID>
    <Sample_OID>681c32b8-617a-422e-9228-60fb17bf7696</Sample_OID>
    <Sequence>4</Sequence>
    <Ingredient_OID>f4c6df65-7b98-4561-ad88-13667c491cd1</Ingredient_OID>
    <Ingredient_Type>2</Ingredient_Type>
    <IngredientName>RED 2030-S2</IngredientName>
    <Concentration>8.69327276730045</Concentration>
    <FormulationConcentration>8.69327276730045</FormulationConcentration>
    <FormulationConcentration_1>0</FormulationConcentration_1>
    <ExpertRating>0</ExpertRating>
    <IngredientBindConc>0</IngredientBindConc>
    <IngredientConc>100</IngredientConc>
    <IngredientDensity>1</IngredientDensity>
    <Unit>1</Unit>
    <IsFixed>false</IsFixed>
    <IngredientPrice>0.00</IngredientPrice>
    <ColorIndex />
    <ColorPreview>-262100, -5751744</ColorPreview>
    <Ingredient_ColorGroup>4</Ingredient_ColorGroup>
    <ConcentrationFactor>1</ConcentrationFactor>
  </SolidRecipe>
  <SolidRecipe>
    <SolidRecipe_OID>703ed49f-2912-4211-8865-29d16c61e7ac</SolidRecipe_OID>
    <Sample_OID>681c32b8-617a-422e-9228-60fb17bf7696</Sample_OID>
    <Sequence>5</Sequence>
    <Ingredient_OID>6cb3e2ad-8b23-44ac-8258-b8d1c8c76fe9</Ingredient_OID>
    <Ingredient_Type>2</Ingredient_Type>
    <IngredientName>VIOLET B-S</IngredientName>
    <Concentration>0.13150631347832112</Concentration>
    <FormulationConcentration>0.13150631347832112</FormulationConcentration>
    <FormulationConcentration_1>0</FormulationConcentration_1>
    <ExpertRating>0</ExpertRating>
    <IngredientBindConc>0</IngredientBindConc>
    <IngredientConc>100</IngredientConc>
    <IngredientDensity>1</IngredientDensity>
    <Unit>1</Unit>
    <IsFixed>false</IsFixed>
    <IngredientPrice>0.00</IngredientPrice>
    <ColorIndex />
    <ColorPreview>-16777093, -12501675</ColorPreview>
    <Ingredient_ColorGroup>5</Ingredient_ColorGroup>
    <ConcentrationFactor>1</ConcentrationFactor>
  </SolidRecipe>
  <Sample_Spectrum>
    <Sample_Spectrum_OID>e6158cb4-2aac-4381-9bf5-8241e065d460</Sample_Spectrum_OID>
    <Sample_OID>681c32b8-617a-422e-9228-60fb17bf7696</Sample_OID>
    <Spectrum_OID>0ef5f4f1-35ec-4a17-a572-7717223b2b3a</Spectrum_OID>
    <Sequence>1</Sequence>
    <Text />
    <MeasurementID>0</MeasurementID>
    <CreationDate>2006-11-29T09:06:26.663+01:00</CreationDate>
    <ColibriUser />
  </Sample_Spectrum>
  <Sample_Spectrum>
    <Sample_Spectrum_OID>23a9386f-db14-42eb-9fd5-4d7118147e4a</Sample_Spectrum_OID>
    <Sample_OID>681c32b8-617a-422e-9228-60fb17bf7696</Sample_OID>
    <Spectrum_OID>64ec32f1-c4dd-472b-9dca-1dbe0d6160d6</Spectrum_OID>
    <Sequence>2</Sequence>
    <Text />
    <MeasurementID>0</MeasurementID>
    <CreationDate>2006-11-29T09:06:26.663+01:00</CreationDate>
    <ColibriUser />
  </Sample_Spectrum>
  <Spectrum>
    <Spectrum_OID>64ec32f1-c4dd-472b-9dca-1dbe0d6160d6</Spectrum_OID>
    <SpectrumConditions_OID>682014e7-f539-45e5-ab0a-9b043595eb70</SpectrumConditions_OID>
    <Sequence>1</Sequence>
    <IlluminationAngle />
    <DetectionAngle />
    <XData />
    <YData>@ x5rgRsSl8INbYDBe7TUh+9gzCzxMOBWg5+dSRaINCUf0ZF5qambzbyPJqxQp1703+/+fXRN4oPlcwBIV5sJ1PUYWWRc9ReN2xhUUK0sloKYcX/ZmT+HOliIYzlRSbGAWFGcxBb0BMep5xDaeG1hK8dlk85PJH+I/pF1dEgJG4opZXjHamdn3/NB9Og02Wcyjf5LEc2FHNhlqCnpHzQdu5PVNvMu4nWb0QBgVdlUdT7q5xnuiz14PfdVWs9t50MphmbR7EnY3TjvTEXLFueu3KwELIikOl0qemJ62GNsVVXLIvK9amTT/mlU7DBjO2zrWbmn9ia1gm5rguOOkXjc2Dw==</YData>
  </Spectrum>
  <Spectrum>
    <Spectrum_OID>0ef5f4f1-35ec-4a17-a572-7717223b2b3a</Spectrum_OID>
    <SpectrumConditions_OID>682014e7-f539-45e5-ab0a-9b043595eb70</SpectrumConditions_OID>
    <Sequence>1</Sequence>
    <IlluminationAngle />
    <DetectionAngle />
    <XData />
    <YData>@ tY9t8M9Wc0oyH+apkt1ooR9qT15wGqnvT6leHPWxZNvZT2RbnyLTFEZQME+D6oybuwyupuNiFyr166z1DW9xKj2yOZKPgRdW6A/DrmBSHlWJZAf0b1A/SUqAolylLDX1sHMegj5rZduvKT1QqVqv+TFmmbVxjVt0brtgLCa/sP/jLFIrlcmfvKr4ggqIXj/8sPk9tb2TfYTb0Eo711Y1MTDvylLTt8kR1CJhYQEWk6OhDSseOLAw2qu5W3Tl8XNJaP3wlANXmieb6LUqK1jVsoNdpYx9e02p5p+6XSCviMM3J9TAJq/pvN9khhu3qq4Kr3pp/S7bE51QjoWg3rS7fg==</YData>
  </Spectrum>
  <SpectrumConditions>
    <SpectrumConditions_OID>682014e7-f539-45e5-ab0a-9b043595eb70</SpectrumConditions_OID>
    <Mode>Reflectance</Mode>
    <Geometry>d/8</Geometry>
    <Specular>SPIN</Specular>
    <FirstValue>400</FirstValue>
    <Step>10</Step>
    <ValuesCount>31</ValuesCount>
    <XUnit>nm</XUnit>
    <YUnit>absolute</YUnit>
    <Origin>Predicted</Origin>
    <InstrumentSupplier />
    <InstrumentType />
    <InstrumentSerialNumber />
    <OriginInfo />
    <Aperture>11</Aperture>
    <CutOff>0</CutOff>
  </SpectrumConditions>
   <Sample_Limits>
    <Sample_Limits_OID>412062db-9e42-4daa-8da5-33cee6c52dfa</Sample_Limits_OID>
    <Sample_OID>681c32b8-617a-422e-9228-60fb17bf7696</Sample_OID>
    <lL>1</lL>
    <uL>2</uL>
    <la>3</la>
    <ua>4</ua>
    <lb>5</lb>
    <ub>6</ub>
    <Light>D65</Light>
    <Observer>10</Observer>
    <BorderlinePercent>90</BorderlinePercent>
    <dCMC_l>1</dCMC_l>
    <dCMC_c>1</dCMC_c>
    <dE_94_kl>1</dE_94_kl>
    <dE_94_kc>1</dE_94_kc>
    <dE_94_kh>1</dE_94_kh>
    <dE_2000_kl>1</dE_2000_kl>
    <dE_2000_kc>1</dE_2000_kc>
    <dE_2000_kh>1</dE_2000_kh>
    <Name>FooBar</Name>
    <TargetColorDepth>0</TargetColorDepth>
    <MetamerismLight_1>A</MetamerismLight_1>
    <MetamerismLight_2>F11</MetamerismLight_2>
    <IsDIN6175_1>false</IsDIN6175_1>
    <Sequence>0</Sequence>
    <LimitsOrder>,Lab,</LimitsOrder>
    <DefaultLimit>Lab</DefaultLimit>
    <ApplySaunderson>false</ApplySaunderson>
    <SubtractGlossStd>false</SubtractGlossStd>
    <GlossSubtractionStd>4</GlossSubtractionStd>
    <SubtractGlossSample>false</SubtractGlossSample>
    <GlossSubtractionSample>4</GlossSubtractionSample>
  </Sample_Limits>
</SampleDS>";

    }
}
