/*
 * Wraps a value together with a flag saying whether one has been set, so an unset state can be
 * told apart from a default such as 0 or null. The constructors and ClearValue set the field and
 * the flag together. The Value setter always raises the flag, and both the getter and the explicit
 * conversion throw while it is down.
 */
using System;
using System.Diagnostics;

namespace Selratia.Utils
{
    /// <summary>
    /// Generic class to allow for the representation of nullable types from before .NET 2.0.
    /// </summary>
    /// <typeparam name="TObject">The type of the value.</typeparam>
    public class Valuable<TObject>
    {
        #region Instance Variables

        /// <summary>
        /// The value stored in this instance.
        /// </summary>
        private TObject value;

        /// <summary>
        /// Flag for whether this instance has a value.
        /// </summary>
        private bool hasValue;

        #endregion Instance Variables

        #region Constructors

        /// <summary>
        /// Creates a new instance of the Valuable class with hasValue being false.
        /// </summary>
        public Valuable()
        {
            this.value = default(TObject);
            hasValue = false;
        }

        /// <summary>
        /// Creates a new instance of the Valuable class with a value.
        /// </summary>
        /// <param name="value">The value to set this instance to.</param>
        public Valuable(TObject value)
        {
            this.value = value;
            // The flag is raised even for a null or default argument, so new
            // Valuable<string>(null) has a value, and that value is null.
            hasValue = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the value of this instance.
        /// </summary>
        /// <remarks>
        /// On set this instance will flag that it has a value.
        /// On get if the instance does not have a value an exception will be thrown.
        /// </remarks>
        /// <exception cref="Exception">Thrown when attempting to retrieve a value from an instance that does not have one.</exception>
        public TObject Value
        {
            [DebuggerStepThrough]
            get
            {
                // Reading an empty instance throws a plain Exception instead of returning default:
                // new Valuable<int>().Value throws, while after Value = 0 it returns 0.
                if (!hasValue)
                    throw new Exception("Cannot access the object value when it does not have a value!");

                return value;
            }
            set
            {
                this.value = value;
                // Any assignment, including default, marks the instance as holding a value; only
                // ClearValue lowers the flag again.
                hasValue = true;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether or not this instance has a value.
        /// </summary>
        /// <value><c>true</c> if this instance has a value; otherwise, <c>false</c>.</value>
        public bool HasValue
        {
            [DebuggerStepThrough]
            get { return hasValue; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Clears the value from this instance and resets the HasValue flag.
        /// </summary>
        public void ClearValue()
        {
            // Resetting the field to default drops any reference the instance held, so a cleared
            // instance does not keep that object alive.
            this.value = default(TObject);
            hasValue = false;
        }

        /// <summary>
        /// Explicitly converts from a Valuable to the generic type.
        /// </summary>
        /// <param name="valuableObject">The Valuable instance to convert from.</param>
        /// <returns>The value store in the Value property. Can throw an exception if HasValue is false.</returns>
        public static explicit operator TObject(Valuable<TObject> valuableObject)
        {
            // The conversion goes through the Value getter, so casting an empty instance throws
            // the same Exception, and a null Valuable throws NullReferenceException.
            return valuableObject.Value;
        }

        #endregion Methods
    }
}
