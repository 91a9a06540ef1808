/*
 * Holds one job plus the three custom property group names that label the CustomPropertyGroup
 * values in each sample's data.
 */
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public class Jb5Descriptor
    {
        public Jb5Job Jb5Job;
        public string CustomPropertyGroup1Name;
        public string CustomPropertyGroup2Name;
        public string CustomPropertyGroup3Name;
    }
}
