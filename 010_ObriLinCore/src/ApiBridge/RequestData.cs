namespace ObriLin.Core.ApiBridge
{
    /// <summary>
    /// The body of a request to the API server, as text.
    /// </summary>
    public class RequestData
    {
        public RequestData(string content)
        {
            Content = content;
        }

        public string Content { get; }
    }
}
