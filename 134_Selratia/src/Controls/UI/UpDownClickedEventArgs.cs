/*
 * Tells UpDownClicked handlers which of the panel's two arrow buttons was pressed, UP or DOWN. The
 * constructor sets the direction, and the property can change it later.
 */
namespace Selratia.Controls.UI {

    using System;
    using System.Diagnostics;

    public class UpDownClickedEventArgs : System.EventArgs {
        
        private DIRECTION direction;
        
        public enum DIRECTION {
            UP,
            DOWN
        }

        public UpDownClickedEventArgs(UpDownClickedEventArgs.DIRECTION direction) {
            this.direction = direction;
        }
        
        public DIRECTION Direction {
            [DebuggerStepThrough]
            get { return this.direction; }
            [DebuggerStepThrough]
            set { this.direction = value; }
        }

    }
}
