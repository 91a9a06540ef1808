/*
 * Handler signature for the OperationIntended event of IRamphastosSessionLockObject.
 */
namespace ObriLin.Web.Throttling
{
    public delegate void OperationIntendedEventHandler(object sender, OperationIntendedEventArgs operationIntendedEventArgs);
}
