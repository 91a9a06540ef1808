/*
 * Lets callers copy entities to the clipboard as text and paste that text back into a folder.
 * Every write first turns the elements into a string with the entity stringifier, then hands that
 * string to the clipboard service. Reads take the current clipboard text and pass it to the
 * stringifier for type detection and paste checks, or to the spectral parser to get numbers. A
 * paste awaits the stringifier and clears the clipboard when the stringifier asks for it. Any
 * exception during a paste comes back as a (false, message) pair. No state is kept between calls
 * apart from the injected services.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.ApplicationUtils
{
    public class ClipboardHelper : IClipboardHelper
    {
        private readonly IEntityStringifier entityStringifier;
        private readonly IColibriLoggerSingleton log;

        private readonly IColibriClipboardService colibriClipboardService;
        private readonly ISpectralDataParser spectralDataParser;
        /// <summary>
        /// Used only by ItemListFromString; every other stringify, paste and type lookup goes
        /// through entityStringifier.
        /// </summary>
        private readonly IEntityStringifierService entityStringifierService;

        public ClipboardHelper(
            IEntityStringifier entityStringifier,
            IColibriLoggerSingleton log,
            IColibriClipboardService colibriClipboardService,
            ISpectralDataParser spectralDataParser,
            IEntityStringifierService entityStringifierService)
        {
            this.entityStringifier = entityStringifier;
            this.log = log;

            this.colibriClipboardService = colibriClipboardService;
            this.spectralDataParser = spectralDataParser;
            this.entityStringifierService = entityStringifierService;
        }

        public void WriteToClipboard<T>(T element, ClipboardCommandType commandType, FolderType folderType, bool folderWrapper = false)
        {
            colibriClipboardService.WriteToClipboard(entityStringifier.GetStringifiedElement(element, commandType, folderType, folderWrapper));
        }

        public void WriteToClipboard<T>(IList<T> elementList, ClipboardCommandType commandType, FolderType folderType,
            bool folderWrapper = false)
        {
            colibriClipboardService.WriteToClipboard(entityStringifier.GetStringifiedElements(elementList,
                commandType, folderType, folderWrapper));
        }

        public void WriteToClipboard<T>(IReadOnlyCollection<T> elementList, ClipboardCommandType commandType, FolderType folderType, bool folderWrapper = false)
        {
            // The stringifier takes an IList, so the read-only collection is copied into a new
            // List that holds the elements as they are at call time.
            colibriClipboardService.WriteToClipboard(entityStringifier.GetStringifiedElements(new List<T>(elementList),
                commandType, folderType, folderWrapper));
        }

        public void WriteToClipboard(string clipboardEntry)
        {
            colibriClipboardService.WriteToClipboard(clipboardEntry);
        }

        /// <summary>
        /// Returns (success, message). Because the catch handles every Exception, a cancelled token
        /// also produces (false, message) rather than throwing to the caller.
        /// </summary>
        public async Task<Tuple<bool, string>> PasteFromClipboardAsync(Guid folderOid,
            ShowReplaceCloneQuestionForExistingElements showReplaceCloneQuestionForExistingElements,
            FolderType folderType,
            Type type,
            Type contentType,
            IProgress<Domain.ProgressInformation> progress,
            CancellationToken cancellationToken)
        {
            try
            {
                var clipboardText = colibriClipboardService.GetTextFromClipboard();
                var result = await entityStringifier.PasteStringifiedElementAsync(
                    folderOid,
                    showReplaceCloneQuestionForExistingElements,
                    clipboardText,
                    folderType, type, contentType, progress, cancellationToken).ConfigureAwait(false);

                var pasteResult = result.Item1;
                var pasteMessage = result.Item2;
                // The third item of the stringifier's result decides whether the clipboard is
                // emptied after the paste.
                var mustClearClipboard = result.Item3;

                if (mustClearClipboard)
                {
                    // This runs only after the awaited paste returned without throwing, so a
                    // failed paste leaves the clipboard content in place.
                    colibriClipboardService.ClearClipboard();
                }

                return new Tuple<bool, string>(pasteResult, pasteMessage);
            }
            catch (Exception e)
            {
                log.Error("PasteFromClipboardAsync", e);
                return new Tuple<bool, string>(false, e.Message);
            }
        }

        public string GetTextFromClipboard()
        {
            return colibriClipboardService.GetTextFromClipboard();
        }

        public void ClearClipboard()
        {
            colibriClipboardService.ClearClipboard();
        }

        public Type GetTypeOfClipboardData(out ClipboardCommandType commandType, out bool equalOriginDatabase,
            out Type contentDataType, out string clipboardString)
        {
            // The clipboard is read once and that same text is returned through clipboardString,
            // so callers get exactly the text the type was detected from.
            clipboardString = colibriClipboardService.GetTextFromClipboard();
            return entityStringifier.GetTypeOfStringifiedData(clipboardString, out commandType, out equalOriginDatabase, out contentDataType);
        }

        public Type GetTypeByName(FolderType folderType, Type dataType)
        {
            return entityStringifier.GetTypeByName(folderType, dataType);
        }

        public Type GetContentTypeByFolderType(FolderType folderType)
        {
            return entityStringifier.GetContentTypeByFolderType(folderType);
        }

        public double[]? GetDoublesFromClipboard()
        {
            var clipboardString = colibriClipboardService.GetTextFromClipboard();
            // Null, empty or whitespace-only clipboard text returns null without calling the
            // parser; any other text gets the parser's result unchanged.
            return string.IsNullOrWhiteSpace(clipboardString) ? null : spectralDataParser.GetDoublesFromString(clipboardString);
        }

        public IList<T> ItemListFromString<T>(string stringifiedElement)
        {
            return entityStringifierService.ItemListFromString<T>(stringifiedElement);
        }

        public async Task<Tuple<bool, string>> IsPasteCmdAllowedAsync(FolderType folderType, Type type, Type contentType, CancellationToken cancellationToken)
        {
            var clipboardText = colibriClipboardService.GetTextFromClipboard();
            return await entityStringifier.IsPasteCmdAllowedAsync(clipboardText, folderType, type, contentType, cancellationToken).ConfigureAwait(false);
        }

        public Tuple<bool, string> IsPasteCmdAllowed(FolderType folderType, Type type, Type contentType, CancellationToken cancellationToken)
        {
            // Blocks on the async version from a thread-pool thread. Exceptions reach the caller
            // wrapped in an AggregateException, and a token that is already cancelled makes Result
            // throw before the check starts.
            return Task.Run(async () => await IsPasteCmdAllowedAsync(folderType, type, contentType, cancellationToken), cancellationToken).Result;
        }
    }
}
