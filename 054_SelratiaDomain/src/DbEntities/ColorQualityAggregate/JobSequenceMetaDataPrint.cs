/*
 * Holds the chart layout and print settings of a CMYK job sequence: a name, a row count, patch
 * size and gaps, plus the substrate type and periodic modulation enums. Every property setter goes
 * through SetValuePersistent, and each property carries a ModelProperty alias. Dimensions is
 * marked obsolete and starts as STRIP.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Services;


namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobSequenceMetaDataPrint : AbstractJobSequenceMetaData
    {
        private string name;

        /// <summary>
        /// The STRIP initializer applies to every new instance, so Dimensions has a value even when
        /// it is never set.
        /// </summary>
        [Obsolete("Get is not used and this could be deduced from RowSize")]
        private CHART_DIMENSIONS dimensions = CHART_DIMENSIONS.STRIP;

        /// <summary>
        /// Backing field of NumberOfRows, so the field and the property carry different names.
        /// </summary>
        private int rowSize;

        /// <summary>
        /// Patch width and height are nullable, so an unset size is kept apart from zero. The gap
        /// fields below are plain doubles and start at 0.
        /// </summary>
        private double? patchWidth;

        private double? patchHeight;

        private double patchGapX;

        private double patchGapY;

        private PrintSubstrate.PrintSubstrateEnum iso126472SubstrateType;

        private PrintingModulation.PrintingModulationEnum iso126472Periodic;

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get => this.name;

            set => this.SetValuePersistent(ref this.name, value);
        }

        [ModelProperty(PropertyAlias = "dim")]
        [Obsolete("Not used and could be deduced from RowSize")]
        public virtual CHART_DIMENSIONS Dimensions
        {
            get => this.dimensions;

            set => this.SetValuePersistent(ref this.dimensions, value);
        }

        [ModelProperty(PropertyAlias = "ros")]
        public int NumberOfRows
        {
            get => this.rowSize;

            set => this.SetValuePersistent(ref this.rowSize, value);
        }

        [ModelProperty(PropertyAlias = "pwi")]
        public double? PatchWidth
        {
            get => this.patchWidth;

            set => this.SetValuePersistent(ref this.patchWidth, value);
        }

        [ModelProperty(PropertyAlias = "phe")]
        public virtual double? PatchHeight
        {
            get => this.patchHeight;

            set => this.SetValuePersistent(ref this.patchHeight, value);
        }

        [ModelProperty(PropertyAlias = "pgx")]
        public double PatchGapX
        {
            get => this.patchGapX;

            set => this.SetValuePersistent(ref this.patchGapX, value);
        }

        [ModelProperty(PropertyAlias = "pgy")]
        public double PatchGapY
        {
            get => this.patchGapY;

            set => this.SetValuePersistent(ref this.patchGapY, value);
        }

        [ModelProperty(PropertyAlias = "SuTy")]
        public PrintSubstrate.PrintSubstrateEnum Iso126472SubstrateType
        {
            get => this.iso126472SubstrateType;

            set => this.SetValuePersistent(ref this.iso126472SubstrateType, value);
        }

        [ModelProperty(PropertyAlias = "PeTy")]
        public PrintingModulation.PrintingModulationEnum Iso126472Periodic
        {
            get => this.iso126472Periodic;

            // Like the other properties, this setter uses SetValuePersistent, so a
            // change here goes through the persistent setter.
            set => this.SetValuePersistent(ref this.iso126472Periodic, value);
        }
    }
}
