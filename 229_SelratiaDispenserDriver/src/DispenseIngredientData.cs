using System;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    /// Data class for a single ingredient in a dispense operation
    /// </summary>
    public class DispenseIngredientData
    {
        // Private fields
        private double? actualAmount;

        /// <summary>
        /// Constructor initializes the object ID
        /// </summary>
        public DispenseIngredientData(Guid oid)
        {
            Oid = oid;
        }

        // Public properties
        public Guid Oid { get; set; }
        public string ColorPreview { get; set; }
        public string IngredientName { get; set; }
        public double TargetAmount { get; set; }
        public bool Correction { get; set; }

        /// <summary>
        /// Actual dispensed amount with validation (cannot be negative)
        /// </summary>
        public double? ActualAmount
        {
            get => actualAmount;
            // A negative value is stored as 0, while null passes through unchanged because the
            // lifted comparison null < 0 is false, so "not yet dispensed" stays distinct from
            // zero.
            set => actualAmount = value < 0 ? 0 : value;
        }

        public int SortOrder { get; set; }
        /// <summary>
        /// Kept apart from ActualAmount, so a negative balance reading is stored as given.
        /// </summary>
        public double? BalanceAmount { get; set; }
    }
}
