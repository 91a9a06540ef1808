/*
 * An immutable pair of a user group's display name and its Oid.
 */
namespace Selratia.Ui.Administration.Models;

public class ColibriUserGroupUiModel
{
	public string Name { get; }
	public Guid Oid { get; }

	public ColibriUserGroupUiModel(string name, Guid oid)
	{
		Name = name;
		Oid = oid;
	}
}
