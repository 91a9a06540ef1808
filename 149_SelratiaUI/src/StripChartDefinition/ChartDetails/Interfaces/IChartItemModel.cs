/*
 * A strip chart item exposing a color preview, names and validity. It accepts x/y coordinates and
 * tracks membership in the selected group and whether it may join or be associated with a group.
 */
namespace Selratia.Ui.StripChartDefinition.ChartDetails.Interfaces;

public interface IChartItemModel
{
    string ColorPreview { get; }
    string GenericDisplayName { get; }
    string Name { get; }
    bool IsValid { get; }
    void SetCoordinates(int xCoord, int yCoord);
    bool IsMemberOfSelectedGroup { get; set; }
    bool CanBeAGroupMember();
    bool CanBeAssociatedToGroup { get; }
}
