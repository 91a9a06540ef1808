/*
 * An exception for a rejected value that can carry the Property it concerns; only the two-argument
 * constructor sets that reference, so Property stays null with the other two constructors.
 */
#region Using Directives

using System;


#endregion Using Directives

namespace Selratia.BusinessObject
{
    #region InvalidValueException

    public class InvalidValueException : Exception
    {
        private Property property;

        #region Constructors

        public InvalidValueException() : base()
        {
        }

        public InvalidValueException(String message) : base(message)
        {
        }

        public InvalidValueException(Property property, String message) : base(message)
        {
            Property = property;
        }

        #endregion Constructors

        #region Properties

        public Property Property
        {
            get { return property; }
            // The private setter means the property can only be assigned inside this class, here
            // by the constructor.
            private set { property = value; }
        }

        #endregion Properties
    }

    #endregion InvalidValueException
}
