/*
 * Stores a colour-lookup record tied to a measurement through MeasurementOid and Measurement. Each
 * record holds L, A, B, C and H values together with the illuminant, observer, specular mode and
 * detection angle stored alongside them. Only the enum fields are persisted. Illuminant, Observer
 * and SpecularType are transient and converted from those enums on every read, so a changed enum
 * shows up at once.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
namespace Selratia.Domain.DbEntities.SampleAggregate
{
    public class ColorSearchIndex : ModelBase
    {
        /// <summary>
        /// Defaults to D65; ObserverEnum below defaults to Two.
        /// </summary>
        private StdIlluminantEnum illuminantEnum = StdIlluminantEnum.D65;
        [ModelProperty(PropertyAlias = "IlEn")]
        public StdIlluminantEnum IlluminantEnum
        {
            get { return illuminantEnum; }
            set { SetValuePersistent(ref illuminantEnum, value); }
        }

        [Transient(PropertyAlias = "Il")]
        public StdIlluminant Illuminant
        {
            get
            {
                // Not cached: TryGetFromEnum runs on each access.
                return StdIlluminant.TryGetFromEnum(IlluminantEnum);
            }
        }

        private StdObserverEnum observerEnum = StdObserverEnum.Two;
        [ModelProperty(PropertyAlias = "ObEn")]
        public StdObserverEnum ObserverEnum
        {
            get { return observerEnum; }
            set { SetValuePersistent(ref observerEnum, value); }
        }

        [Transient(PropertyAlias = "Ob")]
        public StdObserver Observer
        {
            get
            {
                return StdObserver.FromEnum(ObserverEnum);
            }
        }
        /// <summary>
        /// Unlike the nullable colour values on AbstractSample, these are plain doubles, so an
        /// unset record reads 0.
        /// </summary>
        private double l;
        [ModelProperty(PropertyAlias = "L")]
        public double L
        {
            get
            {
                return l;
            }

            set
            {
                SetValuePersistent(ref l, value);
            }
        }

        private double a;
        [ModelProperty(PropertyAlias = "A")]
        public double A
        {
            get
            {
                return a;
            }

            set
            {
                SetValuePersistent(ref a, value);
            }
        }

        private double b;
        [ModelProperty(PropertyAlias = "B")]
        public double B
        {
            get
            {
                return b;
            }

            set
            {
                SetValuePersistent(ref b, value);
            }
        }

        private double c;
        [ModelProperty(PropertyAlias = "C")]
        public double C
        {
            get
            {
                return c;
            }

            set
            {
                SetValuePersistent(ref c, value);
            }
        }

        private double h;
        [ModelProperty(PropertyAlias = "H")]
        public double H
        {
            get
            {
                return h;
            }

            set
            {
                SetValuePersistent(ref h, value);
            }
        }

        /// <summary>
        /// No initializer, so a new record starts at the enum's zero value.
        /// </summary>
        private SpecularTypeEnum specularTypeEnum;
        [ModelProperty(PropertyAlias = "SpTyEn")]
        public SpecularTypeEnum SpecularTypeEnum
        {
            get { return specularTypeEnum; }
            set { SetValuePersistent(ref specularTypeEnum, value); }
        }

        [Transient(PropertyAlias = "SpTy")]
        public SpecularType SpecularType
        {
            get
            {
                return SpecularType.FromEnum(SpecularTypeEnum);
            }
        }

        private int detectionAngle;
        [ModelProperty(PropertyAlias = "DeAn")]
        public int DetectionAngle
        {
            get { return detectionAngle; }
            set { SetValuePersistent(ref detectionAngle, value); }
        }

        /// <summary>
        /// MeasurementOid and Measurement are separate properties; assigning one does not update
        /// the other, so callers must keep them consistent.
        /// </summary>
        private Guid measurementOid;
        [ModelProperty(PropertyAlias = "MeOi")]
        public Guid MeasurementOid
        {
            get { return measurementOid; }
            set { SetValuePersistent(ref measurementOid, value); }
        }

        private Measurement measurement;
        [ReverseNavigationProperty(PropertyAlias = "Me")]
        public Measurement Measurement
        {
            get { return measurement; }
            set { SetValuePersistent(ref measurement, value); }
        }
    }
}
