/*
 * An immutable wrapper holding a single user id string.
 */
namespace Selratia.Ui.Administration.Models;

public class ColibriUserUiModel
{
	public string UserId { get; }

	public ColibriUserUiModel(string userId)
	{
		UserId = userId;
	}
}
