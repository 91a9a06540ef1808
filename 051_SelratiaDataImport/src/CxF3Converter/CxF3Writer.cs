/*
 * Turns samples into a CxF3 XML document written to a stream. The public entry points gather the
 * samples (for a job, its dependent standards), build a CxF object graph through the private
 * static WriteSamples, and serialize it with the prefixes from
 * CxfNamespaceType.GetCxf3WithoutSpotInk. Each sample becomes one object whose color values are
 * the reflectance or transmittance spectra of its compatible measurements. Each spectrum is tied
 * to a color specification id from a shared factory, which afterwards supplies the document's
 * specification collection. When requested, a spot ink characterisation built from the same
 * samples is attached as a custom resource element.
 */
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Enum;
using Selratia.ImportExportTools.Abstractions.DataContracts.CxF.CxF3;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.Services.ApplicationUtils;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using File = System.IO.File;
using Object = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.Object;

namespace Selratia.DataImport.CxF3Converter
{
	public class CxF3Writer
	{
		/// <summary>
		/// Copies the job's dependent standards into a list in enumeration order and writes them
		/// with the job's slot, so object order in the file follows that enumeration.
		/// </summary>
		public void WriteJobStandards(Stream stream, IJob job, InstrumentType preferredInstrumentType,
			bool useSpotInkCharacterization = false)
		{
			var samples = new List<ISample>();
			IEnumerator<IDependentStandard> e = job.DependentStandardEnum;
			while (e.MoveNext())
			{
				samples.Add(e.Current);
			}
			WriteSamples(stream, samples, job.Slot, preferredInstrumentType, useSpotInkCharacterization);
		}


		/// <summary>
		/// Output is indented UTF-8 without a byte order mark; CloseOutput is left at its default
		/// of false, so disposing the XmlWriter flushes it but leaves the caller's stream open.
		/// </summary>
		public void WriteSamples(Stream stream, IList<ISample> samples, ISlot slot = null, InstrumentType preferredInstrumentType = null,
			bool useSpotInkCharacterization = false)
		{
			CxF cxF = WriteSamples(samples, slot , preferredInstrumentType, useSpotInkCharacterization);

			XmlWriterSettings setting = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
			using (XmlWriter writer = XmlWriter.Create(stream, setting))
			{
				var serializer = new XmlSerializer(typeof (CxF));
				var namespaces = new XmlSerializerNamespaces();
				// Each registered prefix is used for elements and attributes in its namespace when
				// the document is serialized.
				foreach (CxfNamespaceType cxfNs in CxfNamespaceType.GetCxf3WithoutSpotInk())
				{
					namespaces.Add(cxfNs.Prefix, cxfNs.Namespace);
				}
				serializer.Serialize(writer, cxF, namespaces);
			}
		}

		/// <summary>
		/// Creates a cxf3 file based on the samples in the input list.
		/// </summary>
		/// <param name="samples">The samples that will be converted.</param>
		/// <param name="slot">The slot.</param>
		/// <param name="preferredInstrumentType">Type of the preferred instrument.</param>
		/// <param name="useSpotInkCharacterization">if set to <c>true</c> [use spot ink characterization].</param>
		/// <returns></returns>
		static CxF WriteSamples( IList<ISample> samples, ISlot slot = null, InstrumentType preferredInstrumentType = null,
			bool useSpotInkCharacterization = false)
		{
            // One factory serves every spectrum of every sample, and its
            // ColorSpecificationCollection is read only after the loop, so it holds every
            // specification that the written ids refer to.
            var colorspecificationFactory = new CxF3ColorSpecificationFactory();

            // get the current date and time as the creation date for the CxF file 
            DateTime creationDate = DateTime.UtcNow;

            // create cxf element
            var cxfDocument = new CxF
            {
                FileInformation = new FileInformation(),
            };

            // create fileinformation 
            VersionHelper versionHelper = new VersionHelper();
            cxfDocument.FileInformation.Creator = "Colibri " + versionHelper.ExtendedVersionCaption();
            // The file's creation date is the UtcNow value captured before building, formatted
            // like every other date in the document.
            cxfDocument.FileInformation.CreationDate = GetXmlFormattedDateTime(creationDate);
            cxfDocument.Resources = new Resources();

            // create Chemical Sample element
            cxfDocument.Resources.ObjectCollection = new Object[samples.Count()];
            // sampleIndex fills the array, preallocated to samples.Count(), in input order.
            int sampleIndex = 0;
            foreach (ISample sample in samples)
            {
                var chemicalSample = new Object();
                chemicalSample.GUID = sample.OID.ToString();
                // Id falls back to Name when ID is null or empty; CreateSpotInkCharacterization
                // applies the same rule, so its ObjectRef values match these Ids.
                chemicalSample.Id = string.IsNullOrEmpty(sample.ID) ? sample.Name : sample.ID;
                chemicalSample.Name = sample.Name;
                chemicalSample.CreationDate = GetXmlFormattedDateTime(sample.CreationDate);

                // Any sample type not listed below is written as Standard.
                switch (sample.SampleType)
                {
                    case SAMPLE_TYPE.SUBSTRATE:
                        chemicalSample.ObjectType =CxF3ObjectType.Substrate.ToString();
                        break;
                    case SAMPLE_TYPE.Target:
                        chemicalSample.ObjectType = CxF3ObjectType.Target.ToString();
                        break;
                    case SAMPLE_TYPE.Standard:
                        chemicalSample.ObjectType = CxF3ObjectType.Standard.ToString();
                        break;
                    case SAMPLE_TYPE.TRIAL:
                        chemicalSample.ObjectType = CxF3ObjectType.Trial.ToString();
                        break;
                    case SAMPLE_TYPE.COLORANT:
                        chemicalSample.ObjectType = CxF3ObjectType.Colorant.ToString();
                        break;
                    default:
                        chemicalSample.ObjectType = CxF3ObjectType.Standard.ToString();
                        break;
                }
                


                IEnumerator<ISpectrumMeas> eSpmList;

                // With a preferred instrument type, only the single compatible measurement chosen
                // for it is written; without one, every compatible measurement for the slot is
                // written.
                if (preferredInstrumentType != null)
                {
                    eSpmList = new List<ISpectrumMeas>()
                        {
                            sample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(
                            slot,
                            preferredInstrumentType)
                        }.GetEnumerator();
                }
                else
                {
                    eSpmList = sample.SpectrumMeasCollection.GetCompatibleSpectrumMeasEnum(slot);
                }

                var colorvalues = new List<object>(eSpmList.Count());
                while (eSpmList.MoveNext())
                {
                    var spm = eSpmList.Current;

                    // Over-white and over-black spectra are paired by position: the black
                    // enumerator advances once per white spectrum, so the n-th black data set is
                    // written with the n-th white one's conditions and color specification.
                    IEnumerator<ISpectrumLegacy> eWhiteSpectrum = spm.OverWhiteSpectrum.SpectrumEnum;
                    IEnumerator<ISpectrumLegacy> eBlackSpectrum = null;
                    var hasBlackSpectrum = spm.HasOverBlackSpectrum;
                    if (hasBlackSpectrum)
                    {
                        eBlackSpectrum = spm.OverBlackSpectrum.SpectrumEnum;
                    }


                    while (eWhiteSpectrum.MoveNext())
                    {
                        string blackString = null;
                        if (hasBlackSpectrum)
                        {
                            eBlackSpectrum.MoveNext();

                            // YData becomes invariant-culture numbers, each followed by a space;
                            // for example, 0.5 and 0.62 give "0.5 0.62 ", so the decimal point
                            // never becomes a comma under other cultures.
                            blackString = eBlackSpectrum.Current.YData.Aggregate("", (current, t) => current
                                + (t.ToString(CultureInfo.InvariantCulture) + " "));
                        }


                        var currentWhiteSpectrum = eWhiteSpectrum.Current;
                        ISpectrumConditions specCondition
                            = new SpectrumConditionsImpl(currentWhiteSpectrum.SpectrumConditions);

                        // A combined d8 SCI/SCE spectrum is described as plain d8 with specular
                        // SPIN, except the one at Sequence 2, which is labelled SPEX, so the two
                        // read positions end up as included and excluded specular.
                        if (specCondition.GeometryType.Code == GeometryType.GEOMETRY_D8_SCI_SCE.Code)
                        {
                            // map from d8_sci_sce to d8_sce_sci, by effectively removing one read position
                            specCondition.Geometry = GeometryType.GEOMETRY_D8.Code;
                            specCondition.Specular = "SPIN";
                            if (currentWhiteSpectrum.Sequence == 2)
                            { // SCE was at 2nd Position, has to be read to be included
                                specCondition.Specular = "SPEX";
                            }
                        }

                        // The id is built from the adjusted conditions, so the geometry mapping
                        // above decides which specification a spectrum refers to.
                        string colorSpecificationId = colorspecificationFactory.CreateCxf3ColorSpecification(specCondition);
                        var whiteYdataString = currentWhiteSpectrum.YData.Aggregate("", (current, t) => current
                            + (t.ToString(CultureInfo.InvariantCulture) + " "));


                        // Only a Mode of exactly "Transmission" yields a transmittance spectrum;
                        // any other mode, null included, is written as reflectance.
                        if (specCondition.Mode == "Transmission")
                        {
                            var transmission = new TransmittanceSpectrum();
                            // in cxf3.0 writer the millisecond measureDate element was dropped away,
                            // because cxf3.0 schema has issues with fraction of a second
                            transmission.MeasureDate = GetXmlFormattedDateTime(spm.CreationDate);
                            transmission.StartWLSpecified = true;
                            // FirstValue is cast to short, the type of StartWL, and
                            // StartWLSpecified must be true or XmlSerializer leaves StartWL out.
                            transmission.StartWL = (short)specCondition.FirstValue;
                            transmission.Value = whiteYdataString;
                            transmission.ColorSpecification = colorSpecificationId;
                            colorvalues.Add(transmission);
                            if (hasBlackSpectrum)
                            {
                                var blackTransmission = new TransmittanceSpectrum();
                                // The over-black data set is told apart only by the name OL/OD; it
                                // shares the date, start wavelength and specification of its white
                                // partner.
                                blackTransmission.Name = "OL/OD";
                                // in cxf3.0 writer the millisecond measureDate element was dropped away,
                                // because cxf3.0 schema has issues with fraction of a second
                                blackTransmission.MeasureDate = transmission.MeasureDate;
                                blackTransmission.StartWL = (short)specCondition.FirstValue;
                                blackTransmission.StartWLSpecified = true;
                                blackTransmission.Value = blackString;
                                blackTransmission.ColorSpecification = colorSpecificationId;
                                colorvalues.Add(blackTransmission);
                            }
                        }
                        else // it is a reflectance spectrum
                        {
                            var reflectance = new ReflectanceSpectrum();
                            // in cxf3.0 writer the millisecond measureDate element was dropped away,
                            // because cxf3.0 schema has issues with fraction of a second
                            reflectance.MeasureDate = GetXmlFormattedDateTime(spm.CreationDate);
                            reflectance.StartWL = (short)specCondition.FirstValue;
                            reflectance.StartWLSpecified = true;
                            reflectance.Value = whiteYdataString;
                            reflectance.ColorSpecification = colorSpecificationId;
                            colorvalues.Add(reflectance);
                            if (hasBlackSpectrum)
                            {
                                var blackReflectance = new ReflectanceSpectrum();
                                blackReflectance.Name = "OL/OD";
                                blackReflectance.MeasureDate = GetXmlFormattedDateTime(spm.CreationDate);
                                blackReflectance.StartWL = (short)specCondition.FirstValue;
                                blackReflectance.StartWLSpecified = true;
                                blackReflectance.Value = blackString;
                                blackReflectance.ColorSpecification = colorSpecificationId;
                                colorvalues.Add(blackReflectance);
                            }
                        }
                    }
                }
                eSpmList.Dispose();
                chemicalSample.ColorValues = colorvalues.ToArray();

                cxfDocument.Resources.ObjectCollection[sampleIndex++] = chemicalSample;
            }
            cxfDocument.Resources.ColorSpecificationCollection = colorspecificationFactory.ColorSpecificationCollection;

            // Custom resources are set only when the flag is true and a characterisation could be
            // built; otherwise the document has none.
            if (useSpotInkCharacterization)
            {
                XmlElement element = CreateSpotInkCharacterization(samples);
                if (element != null)
                {
                    cxfDocument.CustomResources = new CustomResources();
                    cxfDocument.CustomResources.Any = new[] { element };
                }
            }
			return cxfDocument;
		}

		/// <summary>
		/// Member names are the text written to ObjectType through ToString, so renaming a member
		/// changes the output files.
		/// </summary>
		enum CxF3ObjectType
		{
			Standard,
			Trial,
			Target,
			Substrate,
			Colorant
		}
		/// <summary>
		/// XmlConvert in Utc mode converts local times to UTC and writes the xsd dateTime form
		/// ending in Z.
		/// </summary>
		static string GetXmlFormattedDateTime(DateTime dt)
		{
			return XmlConvert.ToString(dt, XmlDateTimeSerializationMode.Utc);
		}


		/// <summary>
		/// create a SpotInk characterisation object, which will be included as Annex of the CxF file the Job was exported to
		/// </summary>
		static XmlElement CreateSpotInkCharacterization(IList<ISample> samples)
		{
		    // Returns null, meaning no custom resource, when the list is empty or when no sample
		    // has breakdown level 100.
		    if (samples.Count < 1)
		    {
		        return null;
		    }
            
            var characterisation = new SpotInkCharacterisation();
		    // The first sample whose BreakdownLevel Equal 100 is the parent ink; any further
		    // samples at 100 stay among the breakdowns, because only this one reference is
		    // excluded.
		    var parent = samples.FirstOrDefault(s => s.BreakdownLevel.Equal(100d));
		    if (parent == null)
		    {
		        return null;
		    }
		    
		    var breakdowns = samples.Where(s => !ReferenceEquals(s, parent)).ToList();
		    characterisation.SpotInkName = parent.Name;
		    characterisation.InventoryID = parent.ID;
		    var measSet = new MeasurementSet();
    		measSet.Background = BackgroundType.Unspecified;
			var mList = new List<Measurement>();
			// Breakdowns are listed in ascending level and the parent goes last with tint 100; for
			// levels 100, 25 and 50, the order is 25, 50, 100.
			foreach (ISample breakdown in breakdowns.OrderBy(b => b.BreakdownLevel))
			{
				var measurement = new Measurement();
				measurement.TintLevel = breakdown.BreakdownLevel;
				// Measurements refer to samples by the same Id as the objects, falling back to the
				// name when the ID is empty.
				measurement.ObjectRef = string.IsNullOrEmpty(breakdown.ID) ? breakdown.Name : breakdown.ID;
				mList.Add(measurement);
			}
			var parentMeas = new Measurement();
            parentMeas.TintLevel = 100;
            parentMeas.ObjectRef = string.IsNullOrEmpty(parent.ID) ? parent.Name : parent.ID;
            mList.Add(parentMeas);

			measSet.Measurement = mList.ToArray();
			characterisation.MeasurementSet = new[] { measSet };

            var writeSettings = new XmlWriterSettings
            {
                Indent = true,
                Encoding = new UTF8Encoding(false)
            };
			var ns = new XmlSerializerNamespaces();
            ns.Add("sic", "http://colorexchangeformat.com/CxF3-SpotInkCharacterisation");
            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            var doc = new XmlDocument();
            // Serializing through the navigator writes the characterisation straight into the
            // XmlDocument, whose root element is returned so it can be embedded as the CxF custom
            // resource.
            using (var xw = doc.CreateNavigator().AppendChild())
            {
                var serializer = new XmlSerializer(typeof(SpotInkCharacterisation));
                serializer.Serialize(xw, characterisation, ns);
            }
            return doc.DocumentElement;
        }
	}
}
