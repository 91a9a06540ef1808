/*
 * Void handler receiving the sender and advanced search start arguments.
 */
namespace Selratia.Domain.Events;
public delegate void StartAdvancedSearchEventHandler(object sender, AdvancedSearchStartedEventArgs e);
