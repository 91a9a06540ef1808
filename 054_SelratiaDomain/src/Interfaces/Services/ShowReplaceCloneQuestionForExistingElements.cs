using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Services
{
    /// <summary>
    /// Request about which element the item want to save: a new one or a existing one (we shows a table with the element name here).
    /// </summary>
    /// <param name="name">Question for which name</param>
    /// <param name="saveAnswer">Output</param>
    /// <param name="updateElement">Output</param>
    public delegate void ShowReplaceCloneQuestionForExistingElements(string name, out bool saveAnswer, out ReplaceCloneAnswer updateElement);
}
