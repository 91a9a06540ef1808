/*
 * Stores an enable flag and fifteen integer states for the controls of a colorant set selection
 * section, as a ModelBase entity. Each property returns its private backing field directly and
 * writes through SetValuePersistent, passing the field by reference along with the property name
 * from nameof, so the base class gets every assignment together with the property it belongs to.
 * Each property also carries a short ModelProperty alias and a DefaultValue attribute. The class
 * has no logic beyond these accessors, and no property depends on another or on the order in which
 * they are set.
 */
using System.ComponentModel;

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob
{
    /// <summary>
    /// Holds the control states of the colorant set selection section.
    /// </summary>
    public class ColorantSetSelectionControlState : ModelBase
    {
        /// <summary>
        /// Backing field for the enable flag. A new instance starts at false, the C# default: a
        /// DefaultValue attribute only describes a default and does not set the field by itself.
        /// </summary>
        private bool isColorantSetSelectionControlEnabled;

        /// <summary>
        /// Every int state field starts at 0 until assigned. No range is checked anywhere in this
        /// class, so any int a caller supplies, negative or large, is passed to SetValuePersistent
        /// unchanged.
        /// </summary>
        private int colorantSetSelectionButtonState;

        private int illuminantsSelectionState;

        private int observerSelectionState;

        private int noOfRecipeEditState;

        private int maxDeltaEState;

        private int decimalsEditState;

        private int physicalModelSelectionState;

        private int solidsSelectionState;

        private int identificationSelectionState;

        private int auxiliaryTemplateState;

        private int limitsState;

        private int commentsState;

        private int costCalculationState;

        private int spectrumConditionsState;

        private int recipeSavePathState;

        /// <summary>
        /// The alias string is the key recorded for this property in its ModelProperty metadata.
        /// Renaming the property keeps the alias, while editing the alias changes the key. All
        /// aliases in this class are currently distinct.
        /// </summary>
        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "IsCoSeSe")]
        public bool IsColorantSetSelectionControlEnabled
        {
            get
            {
                return this.isColorantSetSelectionControlEnabled;
            }

            set
            {
                // The field is passed by ref so that SetValuePersistent itself performs the write;
                // nameof keeps the reported name in step with the property if it is ever renamed.
                SetValuePersistent(ref this.isColorantSetSelectionControlEnabled, value,
                    nameof(IsColorantSetSelectionControlEnabled));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "CoSeSeBu")]
        public int ColorantSetSelectionButtonState
        {
            get
            {
                return this.colorantSetSelectionButtonState;
            }

            set
            {
                // The same write path is used for every int state below, so all sixteen properties
                // reach the base class in one uniform way.
                SetValuePersistent(ref this.colorantSetSelectionButtonState, value,
                    nameof(ColorantSetSelectionButtonState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "IlSeSt")]
        public int IlluminantsSelectionState
        {
            get
            {
                return this.illuminantsSelectionState;
            }

            set
            {
                SetValuePersistent(ref this.illuminantsSelectionState, value, nameof(IlluminantsSelectionState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "ObSeSt")]
        public int ObserverSelectionState
        {
            get
            {
                return this.observerSelectionState;
            }

            set
            {
                SetValuePersistent(ref this.observerSelectionState, value, nameof(ObserverSelectionState));
            }
        }

        /// <summary>
        /// The int is passed through as it is; this class gives no meaning to particular values and
        /// does not restrict them.
        /// </summary>
        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "NoOfReEd")]
        public int NoOfRecipeEditState
        {
            get
            {
                return this.noOfRecipeEditState;
            }

            set
            {
                SetValuePersistent(ref this.noOfRecipeEditState, value, nameof(NoOfRecipeEditState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "MaDeESt")]
        public int MaxDeltaEState
        {
            get
            {
                return this.maxDeltaEState;
            }

            set
            {
                SetValuePersistent(ref this.maxDeltaEState, value, nameof(MaxDeltaEState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "DeEdSt")]
        public int DecimalsEditState
        {
            get
            {
                return this.decimalsEditState;
            }

            set
            {
                SetValuePersistent(ref this.decimalsEditState, value, nameof(DecimalsEditState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "PhMoSeSt")]
        public int PhysicalModelSelectionState
        {
            get
            {
                return this.physicalModelSelectionState;
            }

            set
            {
                SetValuePersistent(ref this.physicalModelSelectionState, value, nameof(PhysicalModelSelectionState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "SoSeSt")]
        public int SolidsSelectionState
        {
            get
            {
                return this.solidsSelectionState;
            }

            // This setter is written on one line but behaves the same as the expanded setters
            // around it.
            set { SetValuePersistent(ref this.solidsSelectionState, value, nameof(SolidsSelectionState)); }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "IdSeSt")]
        public int IdentificationSelectionState
        {
            get
            {
                return this.identificationSelectionState;
            }

            set
            {
                SetValuePersistent(ref this.identificationSelectionState, value,
                    nameof(IdentificationSelectionState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "AuTeSt")]
        public int AuxiliaryTemplateState
        {
            get
            {
                return this.auxiliaryTemplateState;
            }

            set
            {
                SetValuePersistent(ref this.auxiliaryTemplateState, value, nameof(AuxiliaryTemplateState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "LiSt")]
        public int LimitsState
        {
            get
            {
                return this.limitsState;
            }

            set
            {
                SetValuePersistent(ref this.limitsState, value, nameof(LimitsState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "CoSt")]
        public int CommentsState
        {
            get
            {
                return this.commentsState;
            }

            set
            {
                SetValuePersistent(ref this.commentsState, value, nameof(CommentsState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "CoCaSt")]
        public int CostCalculationState
        {
            get
            {
                return this.costCalculationState;
            }

            set
            {
                SetValuePersistent(ref this.costCalculationState, value, nameof(CostCalculationState));
            }
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "SpCoSt")]
        public int SpectrumConditionsState
        {
            get
            {
                return this.spectrumConditionsState;
            }

            set
            {
                SetValuePersistent(ref this.spectrumConditionsState, value, nameof(SpectrumConditionsState));
            }
        }

        /// <summary>
        /// Only the control state for the recipe save path is kept here. The path string itself is
        /// ColormatchTemplateData.RecipeSavePath, which is assigned directly rather than through a
        /// SetValue helper.
        /// </summary>
        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "ReSaPaSt")]
        public int RecipeSavePathState
        {
            get
            {
                return this.recipeSavePathState;
            }

            set
            {
                // This is the last of the sixteen properties. Adding a new control state means
                // adding a field and a property with a unique alias whose setter follows this same
                // SetValuePersistent call.
                SetValuePersistent(ref this.recipeSavePathState, value, nameof(RecipeSavePathState));
            }
        }
    }
}
