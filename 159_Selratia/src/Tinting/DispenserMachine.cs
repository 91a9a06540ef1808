/*
 * Builds a dispenser machine description from the first row of a dispenser dataset, covering shot
 * volume, fraction, round-off, minimum shots and formulation type. It also builds a per-ingredient
 * dispense-type lookup from the dataset's ingredient rows. ShotSize and Minimum are worked out on
 * every read, so changes made through the setters take effect at once. Two machines are equal when
 * both OID and name match, and the hash uses the OID alone.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Tinting
{
    public class DispenserMachine : IDispenserMachine
    {
        /// <summary>
        /// These protected fields back the public properties one to one. Volume, fraction and
        /// minimumShots also feed ShotSize and Minimum.
        /// </summary>
        protected Guid machineOID;
        protected string name;
        protected double volume;
        protected double multiplier;
        protected int fraction;
        protected double minimumShots;
        protected double roundoff;
        protected FORMULATION_TYPE formulationType;
        protected string dispenserType;

        protected readonly IDictionary<Guid, INGREDIENT_DISPENSE_TYPE> ingredientDispenseType;

        public DispenserMachine(DispenserDS dispenserDS)
        {
            // Only the first dispenser row is read, so an empty Dispenser table throws here.
            DispenserDS.DispenserRow row = dispenserDS.Dispenser[0];

            machineOID = row.Dispenser_OID;
            name = row.DispenserName;
            volume = row.ShotVolume;
            // A null multiplier becomes 1.0. The other columns are read without null checks.
            multiplier = row.IsMultiplierNull() ? 1.0 : row.Multiplier;
            fraction = row.ShotFraction;
            roundoff = row.ShotRoundOff;
            minimumShots = row.MinimumShots;
            formulationType = (FORMULATION_TYPE)row.FormulationType;
            dispenserType = row.DispenserType;

            ingredientDispenseType = new Dictionary<Guid, INGREDIENT_DISPENSE_TYPE>();

            foreach (DispenserDS.DispenserIngredientRow ingredientRow in dispenserDS.DispenserIngredient)
            {
                // Dictionary.Add throws if two ingredient rows share an Ingredient_OID.
                ingredientDispenseType.Add(ingredientRow.Ingredient_OID, (INGREDIENT_DISPENSE_TYPE)ingredientRow.IngredientDispenseType);
            }
        }

        #region Properties
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Guid MachineOID
        {
            [DebuggerStepThrough]
            get { return machineOID; }
            [DebuggerStepThrough]
            set { machineOID = value; }
        }

        public double Volume
        {
            [DebuggerStepThrough]
            get { return volume; }
            [DebuggerStepThrough]
            set { volume = value; }
        }

        public double Multiplier
        {
            [DebuggerStepThrough]
            get { return multiplier; }
            [DebuggerStepThrough]
            set { multiplier = value; }
        }

        public int Fraction
        {
            [DebuggerStepThrough]
            get { return fraction; }
            [DebuggerStepThrough]
            set { fraction = value; }
        }

        public double MinimumShots
        {
            [DebuggerStepThrough]
            get { return minimumShots; }
            [DebuggerStepThrough]
            set { minimumShots = value; }
        }

        public double Roundoff
        {
            [DebuggerStepThrough]
            get { return roundoff; }
            [DebuggerStepThrough]
            set { roundoff = value; }
        }

        public FORMULATION_TYPE FormulationType
        {
            [DebuggerStepThrough]
            get { return formulationType; }
            [DebuggerStepThrough]
            set { formulationType = value; }
        }

        public string DispenserType
        {
            [DebuggerStepThrough]
            get { return dispenserType; }
            [DebuggerStepThrough]
            set { dispenserType = value; }
        }

        #endregion Properties

        /// <summary>
        /// An ingredient missing from the configuration falls back to MANUALLY_DISPENSE.
        /// </summary>
        public INGREDIENT_DISPENSE_TYPE IngredientDispenseType(Guid ingredientOID) {
            INGREDIENT_DISPENSE_TYPE retVal = INGREDIENT_DISPENSE_TYPE.MANUALLY_DISPENSE;
            INGREDIENT_DISPENSE_TYPE ingredientDefaultType; // actual setting from dispenser

            if (ingredientDispenseType.TryGetValue(ingredientOID, out ingredientDefaultType)) {
                retVal = ingredientDefaultType;
            }
            return retVal;
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }
            DispenserMachine otherDispenserMachine = other as DispenserMachine;
            if (otherDispenserMachine == null)
            {
                return false;
            }
            // Equality needs both the OID and the name to match. Hashing on the OID alone stays
            // consistent, because equal machines always share an OID.
            return machineOID == otherDispenserMachine.machineOID && name == otherDispenserMachine.name;
        }

        public override int GetHashCode()
        {
            return machineOID.GetHashCode();
        }

        public double ShotSize
        {
            // Volume is divided by 1000 and then split into fraction parts. For example, volume 2
            // and fraction 4 give 0.0005. A fraction of 0 gives infinity through double division.
            get { return volume / 1000.0 / fraction; }
        }

        public double Minimum
        {
            // For example, 2 minimum shots × 0.0005 gives 0.001.
            get { return minimumShots * ShotSize; }
        }
    }
}
