/*
 * Carries one dispense request, made of lists of codes and amounts, plus the state reported back
 * while it runs: a status key, a parsed message prompt and a parsed result. Text arrives as arrays
 * of key=value lines assigned to MessageLines or ResultLines. Each assignment replaces the earlier
 * parse and raises PropertyChanged with that property's name, as a changed Status does; this is
 * how a listening form refreshes. Close reports the outcome through one of Ok, Aborted or
 * Canceled, chosen by checking IsFinished first and then IsAborted. Dispose only raises Disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Dispenser.Driver
{
    public class DispenseJob : INotifyPropertyChanged, IDisposable
    {
        public delegate void OnOk(object sender, EventArgs data);
        public delegate void OnAborted(object sender, EventArgs data);
        public delegate void OnCanceled(object sender, EventArgs data);
        public delegate void OnMessageReply(object sender, EventArgs data);
        public delegate void OnDisposed(object sender, EventArgs data);
        public event EventHandler Ok;
        public event EventHandler Aborted;
        public event EventHandler Canceled;
        public event EventHandler MessageReply;
        public event EventHandler Disposed;

        private readonly IList<String> codes = new System.Collections.Generic.List<string>();
        private readonly IList<Double> amounts = new System.Collections.Generic.List<double>();

        private int numberOfCans;
        private string error;
        private string status;
        private bool finished;
        private bool aborted;

        /// <summary>
        /// Keeps the caller's list objects rather than copies. The starting status is a key that
        /// listeners look up as display text.
        /// </summary>
        public DispenseJob(IList<String> codes, IList<Double> amounts)
        {
            this.codes = codes;
            this.amounts = amounts;
            status = "StartDispensing";
        }

        internal IList<String> Codes
        {
            get { return codes; }
        }

        internal IList<Double> Amounts
        {
            get { return amounts; }
        }

        internal int NumberOfCans
        {
            get { return numberOfCans; }
            set { numberOfCans = value; }
        }

        internal string Error
        {
            get { return error; }
            set { error = value; }
        }

        public string Status
        {
            get { return status; }
            set
            {
                // Setting the current value again raises no PropertyChanged.
                if (status != value)
                {
                    status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// Set to true by ResultLines. Close checks it before IsAborted, so a finished job reports
        /// Ok even if it was also marked aborted.
        /// </summary>
        public bool IsFinished
        {
            get { return finished; }
            set { finished = value; }
        }

        public bool IsAborted
        {
            get { return aborted; }
            set { aborted = value; }
        }

        #region message

        private string code = "";
        private string dlgType = "";
        private string buttons = "";
        private string msg = "";

        public string[] MessageLines
        {
            set
            {
                // All four fields are cleared first, so a key missing from the new block reads as
                // empty instead of keeping its old value.
                code = "";
                dlgType = "";
                buttons = "";
                msg = "";
                Dictionary<string,string> parameter=new Dictionary<string, string>();

                foreach (String line in value)
                {
                    // The value is the untrimmed text between the first and second '='. A
                    // recognised key needs an '=' on its line, or indexing the value throws.
                    String[] splittedLine = line.Split('=');
                    String identifier = splittedLine[0].Trim().ToLower();
                    switch (identifier)
                    {
                        case "code":
                            code = splittedLine[1];
                            break;
                        case "dlgtype":
                            dlgType = splittedLine[1];
                            break;
                        case "buttons":
                            buttons = splittedLine[1];
                            break;
                        case "msg":
                            msg = splittedLine[1];
                            break;
                    }

                    // Keys starting with parm collect substitution values. For example, parm1=can
                    // stores key 1 with value can; for a repeated key, TryAdd keeps the first
                    // value.
                    if (identifier.StartsWith("parm"))
                    {
                        String parm = identifier.Substring(4);
                        parameter.TryAdd(parm, splittedLine[1]);
                    }
                } 
                // Line breaks are expanded before substitution, so a <brk> inside a parameter
                // value stays literal.
                msg = msg.Replace("<brk>", System.Environment.NewLine);

                foreach (KeyValuePair<string,string> item in parameter)
                {
                    // For example, msg=Fill $1$<brk>now with parm1=can gives Fill can, a newline,
                    // then now.
                    msg = msg.Replace($"${item.Key}$", item.Value);    
                }
                OnPropertyChanged("MessageLines");
            }
        }

        public string Code => code;

        public string DlgType => dlgType;

        public string Buttons => buttons;

        public string Msg=> msg;
     
        #endregion

        #region result
        private string result = "";
        private string output = "";
        public string[] ResultLines
        {
            set
            {
                result = "";
                output = "";

                foreach (String line in value)
                {
                    String[] splittedLine = line.Split('=');
                    String identifier = splittedLine[0].Trim().ToLower();
                    switch (identifier)
                    {
                        case "result":
                            result = splittedLine[1];
                            break;
                        case "output":
                            output = splittedLine[1];
                            break;
                    }
                }

                // Marks the job finished whatever the result value is, so a later Close raises Ok
                // even for a nonzero result.
                finished = true;
                OnPropertyChanged("ResultLines");
            }
        }

        public string Result => result;

        public string Output=> output;
      
        #endregion

        public void Close()
        {
            if (IsFinished)
            {
                Ok?.Invoke(this, null);
            }
            else if (IsAborted)
            {
                Aborted?.Invoke(this, null);
            }
            else
            {
                Canceled?.Invoke(this, null);
            }
        }

        public void FireMessageReply(Selratia.Dispenser.Driver.Buttons button)
        {
            // The sender is the chosen Buttons value, not the job, so handlers cast sender to read
            // the reply.
            MessageReply?.Invoke(button, null);
        }

        public void Abort()
        {
            // Raises Aborted without setting IsAborted, so Close still decides its outcome from
            // the flags alone.
            Aborted?.Invoke(this, null);
        }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        [Selratia.Dispenser.Driver.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first avoids a null call if another thread unsubscribes between
            // the check and the call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public void Dispose()
        {
            // Releases nothing; a DispenserForm showing this job closes itself on this event.
            Disposed?.Invoke(this, null);
        }
    }
}
