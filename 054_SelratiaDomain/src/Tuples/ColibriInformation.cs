/*
 * Immutable holder pairing a ColibriModule with a title and a message text, all stored as given
 * without validation.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples
{
    public class ColibriInformation
    {
        public ColibriInformation(ColibriModule module, string title, string message)
        {
            Module = module;
            Title = title;
            Message = message;
        }

        public ColibriModule Module { get; }
        public string Title { get; }
        public string Message { get; }
    }
}
