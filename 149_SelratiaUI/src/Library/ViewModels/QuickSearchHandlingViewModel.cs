/*
 * Declares three event delegates; the quick-search and quick-measure delegates share
 * QuickSearchStartedEventArgs, while the settings-visibility delegate takes its own args.
 */
using Selratia.Domain.Events;

namespace Selratia.Ui.Library.ViewModels;

public delegate void StartQuickSearchEventHandler(object sender, QuickSearchStartedEventArgs e);

public delegate void SettingsVisibilityEventHandler(object sender, QuickSearchSettingsActiveEventArgs e);

public delegate void StartQuickMeasureEventHandler(object sender, QuickSearchStartedEventArgs e);
