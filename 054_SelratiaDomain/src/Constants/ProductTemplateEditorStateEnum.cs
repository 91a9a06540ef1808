/*
 * Two editor states: EditMode is 0 and the default, ProductionMode 1.
 */
namespace Selratia.Domain.Constants;

public enum ProductTemplateEditorStateEnum
{
    EditMode,
    ProductionMode,
}
