namespace ObriLin.Core.Notification
{
    /// <summary>
    /// Modification that can occur in a changing Collection
    /// </summary>
    public class AdvancedCollectionChangedAction
    {
        /// <summary>
        /// Internal constructor that allows to create new set of instances
        /// and hence an Enum-like implementation
        /// </summary>
        private AdvancedCollectionChangedAction(string actionName)
        {
        }

        /// <summary>
        /// The name passed to the constructor is not stored, so these four instances can only be
        /// told apart by reference. Compare against these fields. The private constructor means no
        /// other instances can exist.
        /// </summary>
        public static readonly AdvancedCollectionChangedAction Add = new AdvancedCollectionChangedAction("Add");
        public static readonly AdvancedCollectionChangedAction Replace = new AdvancedCollectionChangedAction("Replace");
        public static readonly AdvancedCollectionChangedAction Delete = new AdvancedCollectionChangedAction("Delete");
        public static readonly AdvancedCollectionChangedAction Reset = new AdvancedCollectionChangedAction("Reset");
    }
}
