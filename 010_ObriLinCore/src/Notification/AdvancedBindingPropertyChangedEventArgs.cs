namespace ObriLin.Core.Notification
{
    // ReSharper disable once InconsistentNaming
    internal class AdvancedBindingPropertyChangedEventArgs : AdvancedPropertyChangedEventArgs
    {
        /// <summary>
        /// Always false for this type, whichever constructor built it, including the ones that take
        /// a bubbler and path.
        /// </summary>
        public override bool HasNotBubbled => false;

        /// <summary>
        /// Creates a new instance of the EventArgs 
        /// </summary>
        /// <param name="sender">The root of this event</param>
        /// <param name="propertyName">The name of the property that has raised the event</param>
        /// <param name="collectionArguments">The arguments</param>
        /// <param name="oldValue">The oldValue</param>
        /// <param name="newValue">The newValue</param>
        /// <param name="newValueHasBeenSet">Determines whether a value has been set</param>
        public AdvancedBindingPropertyChangedEventArgs(object sender, string propertyName, AdvancedCollectionChangedArguments collectionArguments = null, object oldValue = null, object newValue = null, bool newValueHasBeenSet = false) : base(sender, propertyName, collectionArguments, oldValue, newValue, newValueHasBeenSet)
        {
        }

        /// <summary>
        /// Creates a new instance of the EventArgs 
        /// </summary>
        /// <param name="sender">The root of this event</param>
        /// <param name="propertyName">The name of the property that has raised the event</param>
        /// <param name="bubbler">The property that has bubbled the change</param>
        /// <param name="path">The path of the property that has raised the event in relation to the bubbler</param>
        /// <param name="bubblerPropertyName">The name of the property of the bubbler that has referenced the value that has raised the event</param>
        /// <param name="collectionArguments">The arguments</param>
        public AdvancedBindingPropertyChangedEventArgs(object sender, string propertyName, object bubbler, string path, string bubblerPropertyName, AdvancedCollectionChangedArguments collectionArguments) : base(sender, propertyName, bubbler, path, bubblerPropertyName, collectionArguments)
        {
        }

        /// <summary>
        /// Creates a new instance of the EventArgs 
        /// </summary>
        /// <param name="sender">The root of this event</param>
        /// <param name="propertyName">The name of the property that has raised the event</param>
        /// <param name="bubbler">The property that has bubbled the change</param>
        /// <param name="path">The path of the property that has raised the event in relation to the bubbler</param>
        /// <param name="bubblerPropertyName">The name of the property of the bubbler that has referenced the value that has raised the event</param>
        /// <param name="collectionArguments">The arguments</param>
        /// <param name="oldValue">The oldValue</param>
        /// <param name="newValue">The newValue</param>
        /// <param name="newValueHasBeenSet">Determines whether a value has been set</param>
        public AdvancedBindingPropertyChangedEventArgs(object sender, string propertyName, object bubbler, string path, string bubblerPropertyName, AdvancedCollectionChangedArguments collectionArguments, object oldValue, object newValue, bool newValueHasBeenSet) : base(sender, propertyName, bubbler, path, bubblerPropertyName, collectionArguments, oldValue, newValue, newValueHasBeenSet)
        {
        }

        /// <summary>
        /// Builds this type from existing args, passing them to the base. HasNotBubbled still
        /// reports false here, whatever the source args report, because the override never reads
        /// base state.
        /// </summary>
        public AdvancedBindingPropertyChangedEventArgs(AdvancedPropertyChangedEventArgs args) : base(args)
        {
            
        }
    }
}
