/*
 * Wraps eight of the DeltaAttributeType instances as recipe delta types, keyed by their
 * DELTA_TYPE, and forwards name and enum queries to the wrapped instance; lookups outside that set
 * fall back to DeltaE.
 */
using System.Collections.Generic;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Domain.Constants
{
    public class RecipeDeltaType
    {
        private static readonly Dictionary<DELTA_TYPE, RecipeDeltaType> dictionary = new Dictionary<DELTA_TYPE, RecipeDeltaType>();

        /// <summary>
        /// Reading these fields forces DeltaAttributeType to initialize first, so the wrapped
        /// instances already exist and carry their DeltaType.
        /// </summary>
        public static readonly RecipeDeltaType DeltaE = new RecipeDeltaType(DeltaAttributeType.DeltaE);
        public static readonly RecipeDeltaType DeltaECmc = new RecipeDeltaType(DeltaAttributeType.DeltaECmc);
        public static readonly RecipeDeltaType DeltaE2000 = new RecipeDeltaType(DeltaAttributeType.DeltaE2000);
        public static readonly RecipeDeltaType DeltaE94 = new RecipeDeltaType(DeltaAttributeType.DeltaE94);
        public static readonly RecipeDeltaType DeltaEFmc2 = new RecipeDeltaType(DeltaAttributeType.DeltaEFmc2);
        public static readonly RecipeDeltaType DeltaEHunter = new RecipeDeltaType(DeltaAttributeType.DeltaEHunter);
        public static readonly RecipeDeltaType DeltaLab = new RecipeDeltaType(DeltaAttributeType.DeltaLab);
        public static readonly RecipeDeltaType DeltaLch = new RecipeDeltaType(DeltaAttributeType.DeltaLch);

        private RecipeDeltaType(DeltaAttributeType deltaAttributeType)
        {
            DeltaAttributeType = deltaAttributeType;
            dictionary.Add(deltaAttributeType.DeltaType, this);
        }
        
        /// <summary>
        /// Forwards to the wrapped delegate-backed name, so it is resolved on each read.
        /// </summary>
        public string DisplayName
        {
            get { return DeltaAttributeType.DisplayName; }
        }

        public DELTA_TYPE EnumType
        {
            get { return DeltaAttributeType.DeltaType; }
        }

        public DeltaAttributeType DeltaAttributeType { get; }

        /// <summary>
        /// Unlike DeltaAttributeType.ToString, this returns the display name.
        /// </summary>
        public override string ToString()
        {
            return this.DeltaAttributeType.DisplayName;
        }

        /// <summary>
        /// For example, DELTA_TYPE.XYZ or Gloss has no recipe instance here and returns DeltaE.
        /// </summary>
        public static RecipeDeltaType FromEnumOrDefault(DELTA_TYPE deltaType)
        {
            return dictionary.TryGetValue(deltaType, out var value) ? value : DeltaE;
        }
    }
}
