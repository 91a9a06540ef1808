/*
 * Carries the kind and hint of an announced operation, which OperationEncapsulation compares with
 * its own before asking for cancellation.
 */
using System;

namespace ObriLin.Web.Throttling
{
    public class OperationIntendedEventArgs : EventArgs
    {
        public OperationIntendedEventArgs(OperationEnum operation, string operationHint)
        {
            Operation = operation;
            OperationHint = operationHint;
        }

        public OperationEnum Operation { get; private set; }

        public string OperationHint { get; private set; }
    }
}
