/*
 * Immutable message tied to one imported line, holding its text, line number and toast message
 * type.
 */
using static Selratia.Domain.Constants.ToastModel;

namespace Selratia.Domain.Tuples.PriceCalculation
{
    public class ImportInformation
    {
        public readonly int LineNumber;

        public readonly string Message;

        public readonly ToastrMessageTypeEnum Type;

        public ImportInformation(string message, int lineNumber, ToastrMessageTypeEnum type)
        {
            this.Message = message;
            this.LineNumber = lineNumber;
            this.Type = type;
        }
    }
}
