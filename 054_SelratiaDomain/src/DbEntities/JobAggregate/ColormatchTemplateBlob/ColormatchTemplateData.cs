/*
 * Groups a colormatch template's identifier, name, recipe save path and product template reference
 * with eight child control-state objects, one per section such as colorant set selection, as a
 * ModelBase entity. The four scalar properties read and write their fields directly, with no call
 * into the base class. Only the eight child-state setters go through SetValue with their nameof
 * name. The getters return whatever reference was last assigned, and the children are null until
 * set. Each property carries a short ModelProperty alias.
 */
using System;
using System.ComponentModel;

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob
{
    /// <summary>
    /// Represents the ColormatchTemplateData class.
    /// </summary>
    public class ColormatchTemplateData : ModelBase
    {
        /// <summary>
        /// Guid fields start as Guid.Empty and string fields as null, whatever DefaultValue
        /// attributes the properties carry.
        /// </summary>
        private Guid templateOid;

        private string templateName;

        private string recipeSavePath;

        private Guid productTemplateOid;

        /// <summary>
        /// Child states are held by reference and nothing in this class creates them, so each one
        /// stays null until its setter runs. Code that reads members of a child state must allow
        /// for that.
        /// </summary>
        private ColorantsControlState colorantsControlState;
        private ColorantSetSelectionControlState colorantSetSelectionControlState;

        private CustomPropertiesControlState customPropertiesControlState;

        private ExpertSystemControlState expertSystemControlState;

        private FormulationControlState formulationControlState;

        private QualityControlState qualityControlState;

        private RecipeControlState recipeControlState;

        private StandardSelectionControlState standardSelectionControlState;

        [DefaultValue("")]
        [ModelProperty(PropertyAlias = "TeOi")]
        public Guid TemplateOid
        {
            get
            {
                return templateOid;
            }

            set
            {
                // This is a plain assignment without SetValue, unlike the child-state setters, so
                // no base-class method is called when this identifier changes.
                templateOid = value;
            }
        }

        [DefaultValue("")]
        [ModelProperty(PropertyAlias = "TeNa")]
        public string TemplateName
        {
            get
            {
                return templateName;
            }

            set
            {
                templateName = value;
            }
        }

        [DefaultValue("")]
        [ModelProperty(PropertyAlias = "ReSaPa")]
        public string RecipeSavePath
        {
            get
            {
                return this.recipeSavePath;
            }

            set
            {
                // This holds the path string itself. The separate int RecipeSavePathState in
                // ColorantSetSelectionControlState holds the state of that path's control.
                this.recipeSavePath = value;
            }
        }

        /// <summary>
        /// This is the only scalar property without a DefaultValue attribute.
        /// </summary>
        [ModelProperty(PropertyAlias = "PrOi")]
        public Guid ProductTemplateOid
        {
            get
            {
                return this.productTemplateOid;
            }

            set
            {
                this.productTemplateOid = value;
            }
        }

        /// <summary>
        /// This property is virtual, as is every child-state property, so a derived type can
        /// override its accessors.
        /// </summary>
        [ModelProperty(PropertyAlias = "CoCoSt")]
        public virtual ColorantsControlState ColorantsControlState
        {
            get
            {
                return this.colorantsControlState;
            }

            set
            {
                SetValue(ref this.colorantsControlState, value, nameof(ColorantsControlState));
            }
        }

        [ModelProperty(PropertyAlias = "CoSeSeCo")]
        public virtual ColorantSetSelectionControlState ColorantSetSelectionControlState
        {
            get
            {
                return this.colorantSetSelectionControlState;
            }

            set
            {
                // Whatever the caller passes, including null, is handed to SetValue together with
                // the property name.
                SetValue(ref this.colorantSetSelectionControlState, value, nameof(ColorantSetSelectionControlState));
            }
        }

        [ModelProperty(PropertyAlias = "CuPrCoSt")]
        public virtual CustomPropertiesControlState CustomPropertiesControlState
        {
            get
            {
                return this.customPropertiesControlState;
            }

            set
            {
                SetValue(ref this.customPropertiesControlState, value, nameof(CustomPropertiesControlState));
            }
        }

        [ModelProperty(PropertyAlias = "ExSyCoSt")]
        public virtual ExpertSystemControlState ExpertSystemControlState
        {
            get
            {
                return this.expertSystemControlState;
            }

            set
            {
                SetValue(ref this.expertSystemControlState, value, nameof(ExpertSystemControlState));
            }
        }

        [ModelProperty(PropertyAlias = "FoCoSt")]
        public virtual FormulationControlState FormulationControlState
        {
            get
            {
                return this.formulationControlState;
            }

            set
            {
                SetValue(ref this.formulationControlState, value, nameof(FormulationControlState));
            }
        }

        [ModelProperty(PropertyAlias = "QuCoSt")]
        public virtual QualityControlState QualityControlState
        {
            get
            {
                return this.qualityControlState;
            }

            set
            {
                SetValue(ref this.qualityControlState, value, nameof(QualityControlState));
            }
        }

        [ModelProperty(PropertyAlias = "ReCoSt")]
        public virtual RecipeControlState RecipeControlState
        {
            get
            {
                return this.recipeControlState;
            }

            set
            {
                SetValue(ref this.recipeControlState, value, nameof(RecipeControlState));
            }
        }

        [ModelProperty(PropertyAlias = "StSeCoSt")]
        public virtual StandardSelectionControlState StandardSelectionControlState
        {
            get
            {
                return this.standardSelectionControlState;
            }

            set
            {
                // This is the last of the eight child states. A new section would need a field and
                // a virtual property with a unique alias whose setter makes this same SetValue
                // call.
                SetValue(ref this.standardSelectionControlState, value, nameof(StandardSelectionControlState));
            }
        }
    }
}
