/*
 * Holds the parsed parts of a V8 jb5 job: single header, transition and footer blocks, plus lists
 * of samples, substrates, colorants and colorant set descriptors. The constructor only creates
 * empty parts that share the logger; nothing here parses data.
 */
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8Descriptor
    {
        public readonly Jb5V8Header Header;
        public readonly Jb5V8HeaderToSamplesTransition HeaderToSamplesTransition;
        public readonly List<Jb5V8Sample> Samples;
        public readonly Jb5V81MasterSampleToSampleTransition V81MasterSampleToSampleTransition; 
        public readonly Jb5V8SimpleTransition SimpleTransition;
        public readonly List<Jb5V8Sample> Substrates;
        public readonly Jb5V8SimpleTransition SubstratesToColorantTransition;
        public readonly List<Jb5V8Colorant> Colorants;
        public readonly Jb5V8SimpleTransition ColorantToColorantSetTransition;
        public readonly List<Jb5V8ColorantSetDescriptor> ColorantSetDescriptors;
        public readonly Jb5V8Footer Footer;

        /// <summary>
        /// Each of the three Jb5V8SimpleTransition fields gets its own instance, and only
        /// HeaderToSamplesTransition receives the job name.
        /// </summary>
        public Jb5V8Descriptor(IColibriLoggerSingleton log, string jobName)
        {
            Header = new Jb5V8Header(log);
            V81MasterSampleToSampleTransition = new Jb5V81MasterSampleToSampleTransition(log);
            HeaderToSamplesTransition = new Jb5V8HeaderToSamplesTransition(log, jobName);
            Samples = new List<Jb5V8Sample>();
            SimpleTransition = new Jb5V8SimpleTransition(log); 
            Substrates = new List<Jb5V8Sample>();
            SubstratesToColorantTransition = new Jb5V8SimpleTransition(log);
            Colorants = new List<Jb5V8Colorant>();
            ColorantToColorantSetTransition = new Jb5V8SimpleTransition(log);
            ColorantSetDescriptors = new List<Jb5V8ColorantSetDescriptor>();
            Footer = new Jb5V8Footer(log);
        }
    }
}
