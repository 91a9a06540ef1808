/*
 * Event-handler signature for unit changes, receiving sender and UnitChangedArgs.
 */
namespace Selratia.BusinessObject
{
	public delegate void UnitChangedHandler(object sender, UnitChangedArgs e);
}
