/*
 * Wraps a ticket number together with a type tag string that is the same for every instance.
 */
using Microsoft.AspNetCore.SignalR;
using ObriLin.Web.SessionExecution;

namespace ObriLin.Web.SessionExecution
{
    public class CommandCompletionTicket
    {
        public int TicketNumber { get; set; }

        public string RamphastosType => "RamphastosCommandV2CompletionTicket";

        public CommandCompletionTicket(int ticketNumber)
        {
            TicketNumber = ticketNumber;
        }
    }
}
