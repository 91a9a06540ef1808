/*
 * A log4net appender that turns each event passing its threshold into an HTML fragment and hands
 * it to a caller-supplied callback. The fragment holds the timestamp, the level (coloured by
 * severity) and the encoded message in bold.
 */
using log4net.Appender;
using log4net.Core;
using System;
using System.Text;

namespace Selratia.Services.Logger
{
    public class UpdateActionAppender : AppenderSkeleton
    {
        private readonly Action<string> updateAction;

        public UpdateActionAppender(Action<string> updateAction, int level)
        {
            this.updateAction = updateAction;
            // AppenderSkeleton drops events below this threshold before Append runs. Passing
            // 60000, the value of Level.Warn, lets only Warn and higher through.
            Threshold = new Level(level, "Custom");
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            var builder = new StringBuilder();

            builder.Append(loggingEvent.TimeStamp).Append(": ");

            // Checks run from the highest severity down. Error and above, including Fatal, are
            // bold red, Warn is bold orange, and lower levels are plain text.
            if (loggingEvent.Level >= Level.Error)
            {
                builder.Append("<span style=\"color: red; font-weight: bold;\">").Append(loggingEvent.Level).Append("</span>");
            }
            else if (loggingEvent.Level >= Level.Warn)
            {
                builder.Append("<span style=\"color: orange; font-weight: bold;\">").Append(loggingEvent.Level).Append("</span>");
            }
            else
            {
                builder.Append(loggingEvent.Level);
            }

            // The rendered message is HTML encoded before it is inserted.
            builder.Append(" - <b>")
                .Append(System.Net.WebUtility.HtmlEncode(loggingEvent.RenderedMessage))
                .Append("</b><br />");

            // The callback runs synchronously inside the logging call, so a slow callback delays
            // the code that logged.
            updateAction.Invoke(builder.ToString());
        }
    }
}
