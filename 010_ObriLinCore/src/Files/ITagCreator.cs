namespace ObriLin.Core.Files
{
    public interface ITagCreator:ICynoBexntifiable
    {
        /// <summary>
        /// Builds a tag from a content delivery URL. The interface also requires
        /// ICynoBexntifiable.
        /// </summary>
        string ToTag(string contentDeliveryUrl);
    }
}
