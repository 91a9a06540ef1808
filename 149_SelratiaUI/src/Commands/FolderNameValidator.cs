/*
 * Validates a folder name with FluentValidation: the name must be non-empty unless allowEmpty is
 * set, and it must contain no reserved character.
 */
using Selratia.Localization.Abstractions;

using FluentValidation;

namespace Selratia.Ui.Commands
{
	public class FolderNameValidator : AbstractValidator<string>
	{
		public FolderNameValidator(bool allowEmpty = false)
		{
			// With allowEmpty true only the emptiness rule is skipped; the character rule still
			// applies.
			When(folderName => !allowEmpty, () =>
				{
					RuleFor(folderName => folderName)
						.NotEmpty().WithMessage(LiteralsResx.FolderNameCannotBeEmpty);
				});

			// The message lists the reserved characters joined by spaces.
			var invalidChars = string.Join(' ', InvalidFolderChars);
			var message = string.Format(LiteralsResx.ContainsInvalidChars, LiteralsResx.FolderName, invalidChars);
			RuleFor(folderName => folderName)
				.Must(folderName => !FolderNameContainsInvalidChars(folderName)).WithMessage(message);
		}

		private static bool FolderNameContainsInvalidChars(
			string folderName)
		{
			// IndexOfAny yields -1 when no reserved character occurs; for "a/b" it yields 1, so
			// that name fails.
			return folderName.IndexOfAny(InvalidFolderChars) != -1;
		}

		private static char[] InvalidFolderChars { get; } = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
	}
}
