/*
 * Top-level module for the custom property editor app. It imports the grid, modal, select,
 * touch-spin, bootstrap, mosaic and initialization modules, then imports
 * CustomPropertyEditorSubModule last for the editor's own styles and templates.
 */
using ObriLin.Core;
using Selratia.Ui.Grid;
using Selratia.Ui.Modal;

namespace Selratia.Ui.CustomPropertyEditor.App;

public class CustomPropertyEditorModule : RamphastosModule
{
    protected override void Configure()
    {
        this.Import(new GridModule());
        this.Import(new GridAppExtensionModule());
        this.Import(new ModalModule());
        this.Import(new UiSelectModule());
        this.Import(new RamTouchSpinModule());
        this.Import(new UiSelectModule());
        this.Import(new BootstrapModule());
        this.Import(new MosaicModule());
        this.Import(new InitializationModule());
        this.Import(new MosaicCheckboxModule());
        this.Import(new MosaicRadioModule());
        this.Import(new CustomPropertyEditorSubModule());
    }
}
