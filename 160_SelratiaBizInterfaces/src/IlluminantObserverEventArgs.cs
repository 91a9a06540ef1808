/*
 * Carries an old and a new IIlluminantObserver plus an Index in an EventArgs subclass, so one
 * argument holds both states of a change. Each property is a plain read-write wrapper over its
 * field, and the two-argument constructor sets the observer pair but leaves Index at 0.
 */
using System;
using System.Diagnostics;

namespace Selratia.Biz.Interfaces
{
    public class IlluminantObserverEventArgs : EventArgs
    {
        private IIlluminantObserver oldIlluminantObserver;

        public IIlluminantObserver OldIlluminantObserver
        {
            // DebuggerStepThrough makes the debugger step over these trivial accessors instead of
            // into them.
            [DebuggerStepThrough]
            get { return oldIlluminantObserver; }
            [DebuggerStepThrough]
            set { oldIlluminantObserver = value; }
        }

        private IIlluminantObserver newIlluminantObserver;

        public IIlluminantObserver NewIlluminantObserver
        {
            [DebuggerStepThrough]
            get { return newIlluminantObserver; }
            [DebuggerStepThrough]
            set { newIlluminantObserver = value; }
        }

        private Int32 index;
        public Int32 Index
        {
            [DebuggerStepThrough]
            get { return index; }
            [DebuggerStepThrough]
            set { index = value; }
        }

        /// <summary>
        /// Leaves both observers null and Index 0, so callers fill them through the setters.
        /// </summary>
        public IlluminantObserverEventArgs() : base() {}

        /// <summary>
        /// Index is not a parameter here; set it afterwards whenever it matters.
        /// </summary>
        public IlluminantObserverEventArgs(IIlluminantObserver oldIlluminantObserver
          , IIlluminantObserver newIlluminantObserver)
            : base()
        {
            this.oldIlluminantObserver = oldIlluminantObserver;
            this.newIlluminantObserver = newIlluminantObserver;
        }
    }
}
