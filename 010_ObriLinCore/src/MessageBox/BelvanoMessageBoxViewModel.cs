/*
 * Builds the state of a message box: the main constructor stores the text, the caption and an
 * optional result handler, and turns a MessageBoxButtons choice into a flag for each button. Each
 * of the seven button commands is created on first use. When pressed, a command passes its button
 * to the handler, if there is one, and then gives the controller a new EmptyViewModel. As a
 * result, every button press both reports the result and closes the box.
 */
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Debug;
using ObriLin.Core.MessageBox;
using ObriLin.Core.Node;
using ObriLin.Core.Serialization;
using ObriLin.Core.ViewModels;
using ObriLin.Core.Serialization;
using ObriLin.Core.MethodHandling;

namespace ObriLin.Core.MessageBox
{

    class RamphastosMessageBoxViewModel : RamphastosViewModel
    {
        public string Message { get; private set; }

        public string Caption { get; private set; }

        /// <summary>
        /// Holds one flag for each MessageBoxButton, indexed by casting the enum to int; the array
        /// has 7 slots, so each value cast here must be from 0 to 6.
        /// </summary>
        public bool[] ShownButtons { get; private set; }

        /// <summary>
        /// The handler is kept wrapped in a MethodSerializationHelper rather than as a delegate,
        /// and it is the only member here that carries JsonProperty.
        /// </summary>
        [JsonProperty]
        [RamphastosSerializeSessionOnly]
        public MethodSerializationHelper MessageBoxResultHandlerDelegate { get; set; }

        /// <summary>
        /// Chains to the parameterless constructor, so NodeObject.Init has already run when View,
        /// the text and the buttons are set. With a null handler the helper stays null, and button
        /// presses only close the box.
        /// </summary>
        public RamphastosMessageBoxViewModel(IRamphastosView view, string message, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.Ok, MessageBoxResultHandler messageBoxResultHandler = null)
            : this()
        {
            View = view;
            if (messageBoxResultHandler != null)
            {
                MessageBoxResultHandlerDelegate = new MethodSerializationHelper(messageBoxResultHandler);
            }
            Message = message;
            Caption = caption;
            // The array must exist before SetShownButtons writes into it; every entry starts
            // false.
            ShownButtons = new bool[7];
            SetShownButtons(buttons);
        }

        /// <summary>
        /// Sets to true only the flags of the chosen set; for example, YesNoCancel turns on Yes, No
        /// and Cancel and leaves the other four false. A value matched by no case leaves all seven
        /// false.
        /// </summary>
        private void SetShownButtons(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    ShownButtons[(int)MessageBoxButton.Abort] = true;
                    ShownButtons[(int)MessageBoxButton.Retry] = true;
                    ShownButtons[(int)MessageBoxButton.Ignore] = true;
                    break;

                case MessageBoxButtons.YesNo:
                    ShownButtons[(int)MessageBoxButton.Yes] = true;
                    ShownButtons[(int)MessageBoxButton.No] = true;
                    break;

                case MessageBoxButtons.Ok:
                    ShownButtons[(int)MessageBoxButton.Ok] = true;
                    break;

                case MessageBoxButtons.OkCancel:
                    ShownButtons[(int)MessageBoxButton.Ok] = true;
                    ShownButtons[(int)MessageBoxButton.Cancel] = true;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    ShownButtons[(int)MessageBoxButton.Yes] = true;
                    ShownButtons[(int)MessageBoxButton.No] = true;
                    ShownButtons[(int)MessageBoxButton.Cancel] = true;
                    break;

                case MessageBoxButtons.RetryCancel:
                    ShownButtons[(int)MessageBoxButton.Retry] = true;
                    ShownButtons[(int)MessageBoxButton.Cancel] = true;
                    break;
            }
        }

        /// <summary>
        /// Registers this instance under the node name "MessageBoxRoot";
        /// SetEmptyMessageBoxViewModel gives its replacement the same name.
        /// </summary>
        public RamphastosMessageBoxViewModel() : base()
        {
            NodeObject.Init(this, "MessageBoxRoot");
        }

        /// <summary>
        /// Does nothing when no handler was supplied; otherwise passes the pressed button to the
        /// wrapped method.
        /// </summary>
        private void ExecuteCallback(MessageBoxButton messageBoxButton)
        {
            if (MessageBoxResultHandlerDelegate != null)
            {
                MessageBoxResultHandlerDelegate.Execute(messageBoxButton);
            }
        }

        RamphastosCommand abortCommand;
        public RamphastosCommand AbortCommand
        {
            get
            {
                // Built on first get through CreateCommand, which receives the backing field by
                // reference; once that field is non-null, later gets return it directly. The
                // callback runs before the box is replaced, so if the callback throws, the box is
                // not replaced.
                return abortCommand ?? CreateCommand(ref abortCommand, delegate
                {
                    ExecuteCallback(MessageBoxButton.Abort);
                    SetEmptyMessageBoxViewModel();
                }, "AbortCommand");
            }
        }

        RamphastosCommand okCommand;
        public RamphastosCommand OkCommand
        {
            get
            {
                return okCommand ?? CreateCommand(ref okCommand, delegate
                {
                    ExecuteCallback(MessageBoxButton.Ok);
                    SetEmptyMessageBoxViewModel();
                }, "OkCommand");
            }
        }

        RamphastosCommand cancelCommand;
        public RamphastosCommand CancelCommand
        {
            get
            {
                return cancelCommand ?? CreateCommand(ref cancelCommand, delegate
                {
                    ExecuteCallback(MessageBoxButton.Cancel);
                    SetEmptyMessageBoxViewModel();
                }, "CancelCommand");
            }
        }

        RamphastosCommand retryCommand;
        public RamphastosCommand RetryCommand
        {
            get
            {
                return retryCommand ?? CreateCommand(ref retryCommand, delegate
                {
                    ExecuteCallback(MessageBoxButton.Retry);
                    SetEmptyMessageBoxViewModel();
                }, "RetryCommand");
            }
        }

        RamphastosCommand yesCommand;
        public RamphastosCommand YesCommand
        {
            get
            {
                return yesCommand ?? CreateCommand(ref yesCommand, delegate
                {
                    ExecuteCallback(MessageBoxButton.Yes);
                    SetEmptyMessageBoxViewModel();
                }, "YesCommand");
            }
        }

        RamphastosCommand noCommand;
        public RamphastosCommand NoCommand
        {
            get
            {
                return noCommand ?? CreateCommand(ref noCommand, delegate
                {
                    ExecuteCallback(MessageBoxButton.No);
                    SetEmptyMessageBoxViewModel();
                }, "NoCommand");
            }
        }

        RamphastosCommand ignoreCommand;
        public RamphastosCommand IgnoreCommand
        {
            get
            {
                return ignoreCommand ?? CreateCommand(ref ignoreCommand, delegate
                {
                    ExecuteCallback(MessageBoxButton.Ignore);
                    SetEmptyMessageBoxViewModel();
                }, "IgnoreCommand");
            }
        }

        /// <summary>
        /// Every command ends here, after its callback runs; the replacement gets the same
        /// "MessageBoxRoot" name as this box before it is passed to the controller.
        /// </summary>
        private void SetEmptyMessageBoxViewModel()
        {
            var emptyViewModel = new EmptyViewModel();
            NodeObject.Init(emptyViewModel, "MessageBoxRoot");
            Controller.SetMessageBoxViewModel(emptyViewModel);
        }
    }
}
