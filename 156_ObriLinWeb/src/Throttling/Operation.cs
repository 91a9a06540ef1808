/*
 * Maps an OperationEnum value to a fixed operation name string. Any value not listed in the switch
 * maps to "unknown".
 */
namespace ObriLin.Web.Throttling
{
   public class Operation
   {
      public static string ToName(OperationEnum operationEnum)
      {
         // Every listed case returns the member's own name, whether written with nameof or as a
         // literal; for example, ApplyClientDiff returns "ApplyClientDiff".
         switch (operationEnum)
         {
            case OperationEnum.StartApplication:
               return nameof(OperationEnum.StartApplication);
            case OperationEnum.ApplyClientDiff:
               return "ApplyClientDiff";
            case OperationEnum.ApplyPartialClientDiff:
               return nameof(OperationEnum.ApplyPartialClientDiff);
            case OperationEnum.ExecuteCommand:
               return "ExecuteCommand";
            case OperationEnum.UpdateRoutingUrlFromClient:
               return "UpdateRoutingUrlFromClient";
            case OperationEnum.RequestResync:
               return "RequestResync";
            case OperationEnum.ReturnHtmlDomSnapShot:
               return "ReturnHtmlDomSnapShot";
            case OperationEnum.UpdateHasFocus:
               return nameof(OperationEnum.UpdateHasFocus);
            // Catches values without a case, such as integers cast to the enum.
            default:
               return "unknown";
         }
      }
   }
}
