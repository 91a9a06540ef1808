/*
 * Holds eight float parameters that are read through named CMC, dE94 and dE00 accessors, each
 * defaulting to 1.0.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxToleranceParameterBank
    {
        public SmnxToleranceParameterBank()
        {
            // All eight slots start at 1.0, so an untouched bank yields 1.0 from every accessor.
            LchParameter = new float[8];
            for (var i = 0; i < LchParameter.Length; i++)
            {
                LchParameter[i] = 1.0f;
            }
        }

        public int ToleranceParameterCount { get; set; }

        public float[] LchParameter { get; set; }

        private float GetValueOrDefault(int i)
        {
            // The setter accepts an array of any length, so missing slots read as 1.0. For
            // example, a 5-element array gives 1.0 for De00L, De00C and De00H.
            return LchParameter.Length > i ? LchParameter[i] : 1.0f;
        }

        public float CmcL => GetValueOrDefault(0);
        public float CmcC => GetValueOrDefault(1);
        public float De94L => GetValueOrDefault(2);
        public float De94C => GetValueOrDefault(3);
        public float De94H => GetValueOrDefault(4);
        public float De00L => GetValueOrDefault(5);
        public float De00C => GetValueOrDefault(6);
        public float De00H => GetValueOrDefault(7);
    }
}
