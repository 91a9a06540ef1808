/*
 * Builds the view model for the fatal error screen from an exception. The view's HTML comes from
 * the generator configured in RamphastosConfig. The exception's type, message, context and stack
 * frames are copied into bindable properties only when RamphastosConfig enables details; otherwise
 * those properties stay null.
 */
using ObriLin.Core.Templating;
using System;
using System.Diagnostics;
using System.Linq;

namespace ObriLin.Core.Error
{
    public class FatalErrorRootViewModel : RamphastosViewModel
    {
        /// <summary>
        /// One frame of the exception's stack trace, in a form the error view can bind to.
        /// </summary>
        public class RamphastosStackFrame : Notification.NotifyingObject
        {
            public string Method
            {
                get;
                internal set;
            }
            public string File
            {
                get;
                internal set;
            }
            public int Line
            {
                get;
                internal set;
            }
            public int Column
            {
                get;
                internal set;
            }
        }
        public bool ShowExceptionDetails
        {
            get; private set;
        }
        public string Context
        {
            get; private set;
        }
        public string ExceptionMessage
        {
            get; private set;
        }
        public string ExceptionType
        {
            get; private set;
        }
        public string UserMessage
        {
            get;
            private set;
        }
        public RamphastosStackFrame[] StackTraceFrames
        {
            get; private set;
        }

        public FatalErrorRootViewModel(Exception e, string context, string userMessage = null)
        {
            View = new ManualTemplate() { Template = RamphastosConfig.FatalErrorScreenHtmlGenerator.CreateHtml(e) };
            UserMessage = userMessage;
            ShowExceptionDetails = RamphastosConfig.ShowExceptionDetailsOnFatalError;
            if (ShowExceptionDetails)
            {
                Context = context;
                ExceptionMessage = e.Message;
                ExceptionType = e.GetType().ToString();
                // Passing true requests file, line and column; without debug symbols, GetFileName
                // returns null and the line and column come back as 0.
                StackFrame[] stackFrames = new StackTrace(e, true).GetFrames();
                // GetFrames returns null when the trace holds no frames; that case is logged, and
                // StackTraceFrames stays null.
                if (stackFrames != null)
                {
                    StackTraceFrames = stackFrames.Select(x => new RamphastosStackFrame()
                    {
                        Method = x.GetMethod().ToString(),
                        File = x.GetFileName(),
                        Line = x.GetFileLineNumber(),
                        Column = x.GetFileColumnNumber()
                    }).ToArray();
                }
                else
                {
                    Logging.RamphastosLogging.GetLogger<FatalErrorRootViewModel>().Error("Cannot show StackTrace. stackFrames was null on exception with message: " + e.Message);
                }
            }
            else
            {
                ShowExceptionDetails = false;
            }
        }
    }
}
