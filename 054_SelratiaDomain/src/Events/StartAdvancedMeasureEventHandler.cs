/*
 * Void handler that shares AdvancedSearchStartedEventArgs with the advanced search handler.
 */
namespace Selratia.Domain.Events;

public delegate void StartAdvancedMeasureEventHandler(object sender, AdvancedSearchStartedEventArgs e);
