/*
 * Attribute whose value is stored rather than computed: until ManualValue is assigned, Value
 * returns InitialValue; afterwards it returns the base Value, which CalculateValue feeds from the
 * stored AttributeValue.
 */
namespace Selratia.Domain.Attributes
{
    public abstract class ValueAttributeCore<T> : AttributeCore<T>
    {
        private bool valueHasBeenSet;

        protected abstract T InitialValue { get; }

        public override sealed T Value
        {
            get
            {
                if (!valueHasBeenSet)
                {
                    return InitialValue;
                }
                return base.Value;
            }
        }

        /// <summary>
        /// Setter should only be used in init method of migration
        /// </summary>
        public T ManualValue
        {
            set
            {
                // Stores the value, switches Value away from InitialValue and raises a change
                // notification for Value.
                AttributeValue = value;
                valueHasBeenSet = true;
                OnPropertyChanged(nameof(Value));
            }
        }

        protected override T CalculateValue()
        {
            return AttributeValue;
        }

        /// <summary>
        /// A stored value has no dependencies to set up.
        /// </summary>
        protected override void InitDependencies()
        {
        }
    }
}
