/*
 * Settings bundle for ISerializationService calls, plus the option types it holds. Each option
 * type is a closed set of static instances, because its constructor is private. Each instance
 * wraps an int Value whose numbers match the like-named Json.NET enum members. The contract
 * resolver type wraps no value, so its instances differ only by reference identity.
 * SerializerSettings starts with all four handling properties null. Its ContractResolverType falls
 * back to the Selratia resolver when unset.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions.Constants;
public class SerializerSettingsEnumerations {
    public class SerializerSettings {
        /// <summary>
        /// Null means not set; the property getter substitutes the default instead of exposing
        /// null.
        /// </summary>
        private SelratiaSerializationContractResolverType contractResolverType = null;

        // Needed for explicit version mapping issues!!! Only create instances internally, not for the outside world.
        public SelratiaMissingMemberHandling SelratiaMissingMemberHandling { get; set; }

        /// <summary>
        /// This and the next two properties have no default, so they stay null until assigned.
        /// </summary>
        public SelratiaDefaultValueHandling DefaultValueHandling { get; set; }
        public SelratiaReferenceLoopHandling SelratiaReferenceLoopHandling { get; set; }
        public SelratiaTypeNameHandling SelratiaTypeNameHandling { get; set; }

        public SelratiaSerializationContractResolverType ContractResolverType {
            // Yields Selratia when nothing was assigned or null was assigned, so readers never get
            // null.
            get => contractResolverType ?? SelratiaSerializationContractResolverType.Default();
            set => contractResolverType = value;
        }
    }

    #region Handling Type Identifier
    // Needed for explicit version mapping issues!!! Only create instances internally, not for the outside world.
    public class SelratiaMissingMemberHandling{
        /// <summary>
        /// Each of the four option classes tags its Value with the same alias, Va.
        /// </summary>
        [ModelProperty(PropertyAlias = "Va")]
        public int Value {get; private set;}

        // ReSharper disable InconsistentNaming
        public static readonly SelratiaMissingMemberHandling Ignore = new(0);
        /// <summary>
        /// Ignore is 0 and Error is 1.
        /// </summary>
        public static readonly SelratiaMissingMemberHandling Error = new(1);
        // ReSharper restore InconsistentNaming

        private SelratiaMissingMemberHandling(int val) {
            // Value has a private setter, so only this constructor sets it and an instance never
            // changes afterwards.
            Value = val;
        }
    }

    public class SelratiaDefaultValueHandling {
        [ModelProperty(PropertyAlias = "Va")]
        public int Value { get; private set; }

        // ReSharper disable InconsistentNaming
        public static readonly SelratiaDefaultValueHandling Include = new(0);
        /// <summary>
        /// Include 0, Ignore 1, Populate 2, IgnoreAndPopulate 3.
        /// </summary>
        public static readonly SelratiaDefaultValueHandling Ignore = new(1);
        public static readonly SelratiaDefaultValueHandling Populate = new(2);
        public static readonly SelratiaDefaultValueHandling IgnoreAndPopulate = new(3);
        // ReSharper restore InconsistentNaming

        private SelratiaDefaultValueHandling(int val) {
            Value = val;
        }
    }

    public class SelratiaReferenceLoopHandling {
        [ModelProperty(PropertyAlias = "Va")]
        public int Value { get; private set; }

        // ReSharper disable InconsistentNaming
        public static readonly SelratiaReferenceLoopHandling Error = new(0);
        /// <summary>
        /// Error 0, Ignore 1, Serialize 2.
        /// </summary>
        public static readonly SelratiaReferenceLoopHandling Ignore = new(1);
        public static readonly SelratiaReferenceLoopHandling Serialize = new(2);
        // ReSharper restore InconsistentNaming

        private SelratiaReferenceLoopHandling(int val) {
            Value = val;
        }
    }

    public class SelratiaTypeNameHandling {
        [ModelProperty(PropertyAlias = "Va")]
        public int Value { get; private set; }

        // ReSharper disable InconsistentNaming
        public static readonly SelratiaTypeNameHandling None = new(0);
        /// <summary>
        /// None 0, Objects 1, Arrays 2, All 3, Auto 4.
        /// </summary>
        public static readonly SelratiaTypeNameHandling Objects = new(1);
        public static readonly SelratiaTypeNameHandling Arrays = new(2);
        public static readonly SelratiaTypeNameHandling All = new(3);
        public static readonly SelratiaTypeNameHandling Auto = new(4);
        // ReSharper restore InconsistentNaming

        private SelratiaTypeNameHandling(int val) {
            Value = val;
        }
    }

    /// <summary>
    /// Comparisons of these instances can only be reference checks against the three static fields.
    /// </summary>
    public class SelratiaSerializationContractResolverType{
        // ReSharper disable InconsistentNaming
        public static readonly SelratiaSerializationContractResolverType Selratia = new();
        public static readonly SelratiaSerializationContractResolverType Newtonsoft = new();
        public static readonly SelratiaSerializationContractResolverType NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver = new();
        // ReSharper restore InconsistentNaming

        private SelratiaSerializationContractResolverType() {}

        /// <summary>
        /// Returns the same static Selratia instance on every call.
        /// </summary>
        public static SelratiaSerializationContractResolverType Default() {
            // Gives the Selratia resolver when none is set.
            return Selratia;
        }
    }
    #endregion
}
