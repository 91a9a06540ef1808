/*
 * An empty view type; RamphastosView supplies all of its behaviour.
 */
using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.Views;

public class ProductionAssessmentSettingsView : RamphastosView
{
} 
