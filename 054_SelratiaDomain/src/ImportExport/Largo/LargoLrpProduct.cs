/*
 * Settable record for a product: name, id, base names, an alias id, can counts and sizes, and
 * base-to-can flags. Only Bases is created on first use; the can lists start null.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.ImportExport.Largo
{
    public class LargoLrpProduct : ModelBase
    {
        private IList<string> bases;

        public string ProductName { get; set; }
        public short Id { get; set; }
        /// <summary>
        /// Not linked to Bases.Count; nothing here keeps the two equal.
        /// </summary>
        public short NumberOfBases { get; set; }
        
        public IList<string> Bases
        {
            // The getter never returns null. After Bases is set to null, the next read creates a
            // fresh empty list.
            get => (bases ?? (bases = new List<string>()));
            set => bases = value;
        }

        
        
        public string Database { get; set; }
        public string Unknown1 { get; set; }
        public int Unknown2 { get; set; }
        public string Unknown3 { get; set; }
        public short AliasIdForProductRecipeMapping { get; set; }
        public string Unknown4 { get; set; }
        public string Unknown5 { get; set; }
        public string Unknown6 { get; set; }


        /// <summary>
        /// Nothing here links NumberOfCans to the lengths of the can lists or BaseCanMapping.
        /// </summary>
        public Int16 NumberOfCans { get; set; }
        public List<float> CanSizesPrefilled { get; set; }
        public List<float> CanSizesNominal { get; set; }
        public List<bool[]> BaseCanMapping { get; set; }
    }
}
