/*
 * A persisted model with a name, a numeric GUI element state and a step visibility flag. Each
 * property keeps its value in a private field and writes through SetValuePersistent, the ModelBase
 * helper.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.SampleAggregate.SampleBlob
{
    public class Visibility : ModelBase
    {
        string name;
        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Passes the field by ref so the helper can assign it, together with the
                // property's name as a literal string.
                this.SetValuePersistent(ref this.name, value, "Name");
            }
        }

        int guiElementState;
        /// <summary>
        /// The DefaultValue attribute only records 1 as metadata; the field has no initializer
        /// here.
        /// </summary>
        [ModelProperty(PropertyAlias = "GuElSt")]
        [System.ComponentModel.DefaultValue(1)]
        public int GuiElementState
        {
            get
            {
                return guiElementState;
            }
            set
            {
                this.SetValuePersistent(ref this.guiElementState, value, "GuiElementState");
            }
        }

        bool stepIsVisible;
        /// <summary>
        /// As with GuiElementState, the true default is declared by the attribute, not by a field
        /// initializer.
        /// </summary>
        [ModelProperty(PropertyAlias = "StIsVi")]
        [System.ComponentModel.DefaultValue(true)]
        public bool StepIsVisible
        {
            get
            {
                return stepIsVisible;
            }
            set
            {
                this.SetValuePersistent(ref this.stepIsVisible, value, "StepIsVisible");
            }
        }
    }
}
