/*
 * Registers two shared observer objects, for 2 and 10 degrees, in a public list and a private
 * enum-keyed dictionary as their field initializers run, and resolves them by degree number or by
 * enum.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Domain.Constants
{
    public class StdObserver
    {
        #region Constructors

        /// <summary>
        /// The list and dictionary are declared above TwoDegree and TenDegree, so they exist when
        /// this runs. A repeated enum value would make Add throw during type initialization.
        /// </summary>
        private StdObserver(int observer, StdObserverEnum stdObserverEnum)
        {
            Observer = observer;
            Enum = stdObserverEnum;
            AllStdObservers.Add(this);
            Dictionary.Add(stdObserverEnum, this);
        }

        #endregion

        #region Public Properties

        [ModelProperty(PropertyAlias = "Ob")]
        public int Observer { get; private set; }

        [ModelProperty(PropertyAlias = "En")]
        public StdObserverEnum Enum { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gives the bare degree number, such as "10", which StdIlluminantObserver puts into its
        /// display names.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(Observer);
        }


        public static implicit operator int(StdObserver stdObserver)
        {
            return stdObserver.Observer;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Unlike TryGetFromInt, an unmatched value such as 5 throws ApplicationException instead
        /// of returning null.
        /// </summary>
        public static StdObserver FromInt(int observer)
        {
            var ret = TryGetFromInt(observer);
            if (ret == null)
                throw new ApplicationException("Could not find a StdObserver for given observer: " + observer);
            return ret;
        }

        /// <summary>
        /// An enum value with no registered observer returns null.
        /// </summary>
        public static StdObserver FromEnum(StdObserverEnum stdObserverEnum)
        {
            return Dictionary.TryGetValue(stdObserverEnum, out var ret) ? ret : null;
        }

        public static StdObserver TryGetFromInt(int observer)
        {
            foreach (var stdObserver in AllStdObservers)
            {
                if (stdObserver.Observer == observer)
                    return stdObserver;
            }

            return null;
        }

        #endregion

        public static readonly List<StdObserver> AllStdObservers = new();
        private static readonly Dictionary<StdObserverEnum, StdObserver> Dictionary = new();

        public static readonly StdObserver TwoDegree = new(2, StdObserverEnum.Two);
        public static readonly StdObserver TenDegree = new(10, StdObserverEnum.Ten);
    }
}
