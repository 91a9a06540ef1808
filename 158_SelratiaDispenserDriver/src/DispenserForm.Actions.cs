using System;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    /// The machine actions of the DRADETEC window: purging one canister, the smart purge of all
    /// canisters, cleaning the nozzles and resetting the machine. Each is started on the component,
    /// which reports purge progress and the result on its own thread; the result is brought back to
    /// the UI thread and shown through Dialogs.ShowMessage under the action's name.
    /// </summary>
    public partial class DispenserForm
    {
        /// <summary>
        /// Purges the canister of the clicked control. Its progress highlights the canister and adds
        /// the purged amount to the canister's litres (OnPurgeProgress).
        /// </summary>
        private void CanisterControl_ButtonPurgeClick(object sender, EventArgs e)
        {
            if (this.dradetecDispenser != null)
            {
                var cc = (CanisterControl)sender;
                this.dradetecDispenser.OnPurgeProgress += this.OnPurgeProgress;
                this.dradetecDispenser.OnPurgeDone += this.DradetecDispenser_OnPurgeDone;
                this.dradetecDispenser.StartPurge(cc.Id);
            }
        }

        private void DradetecDispenser_OnPurgeDone(int resultCode, string errorText)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DradetecDispenserDelegate(this.DradetecDispenser_OnPurgeDone), new object[] { resultCode, errorText });
                return;
            }
            this.dradetecDispenser.OnPurgeProgress -= this.OnPurgeProgress;
            this.dradetecDispenser.OnPurgeDone -= this.DradetecDispenser_OnPurgeDone;
            // The purged amounts were added to the canisters' litres during the purge.
            this.driver.SaveDriverState();
            this.UpdateAll();
            Dialogs.ShowMessage("Purge", resultCode, errorText);
        }

        /// <summary>
        /// Purges every canister. Only a smart purge that succeeds (result code 0) is recorded as the
        /// last smart purge, which moves the next one due (Driver.NextSmartPurge).
        /// </summary>
        private void buttonSmartPurge_Click(object sender, EventArgs e)
        {
            if (this.dradetecDispenser != null)
            {
                this.dradetecDispenser.OnPurgeProgress += this.OnPurgeProgress;
                this.dradetecDispenser.OnSmartPurgeDone += this.DradetecDispenser_OnSmartPurgeDone;
                this.dradetecDispenser.StartSmartPurge();
            }
        }

        private void DradetecDispenser_OnSmartPurgeDone(int resultCode, string errorText)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DradetecDispenserDelegate(this.DradetecDispenser_OnSmartPurgeDone), new object[] { resultCode, errorText });
                return;
            }
            this.dradetecDispenser.OnPurgeProgress -= this.OnPurgeProgress;
            this.dradetecDispenser.OnSmartPurgeDone -= this.DradetecDispenser_OnSmartPurgeDone;
            if (resultCode == 0)
            {
                this.driver.UpdateLastSmartPurgeDate();
            }
            this.driver.SaveDriverState();
            this.UpdateAll();
            Dialogs.ShowMessage("SmartPurge", resultCode, errorText);
        }

        private void buttonCleanNozzles_Click(object sender, EventArgs e)
        {
            if (this.dradetecDispenser != null)
            {
                this.dradetecDispenser.OnCleanNozzlesDone += this.DradetecDispenser_OnCleanNozzlesDone;
                this.dradetecDispenser.StartCleanNozzles();
            }
        }

        private void DradetecDispenser_OnCleanNozzlesDone(int resultCode, string errorText)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DradetecDispenserDelegate(this.DradetecDispenser_OnCleanNozzlesDone), new object[] { resultCode, errorText });
                return;
            }
            this.dradetecDispenser.OnCleanNozzlesDone -= this.DradetecDispenser_OnCleanNozzlesDone;
            Dialogs.ShowMessage("CleanNozzles", resultCode, errorText);
        }

        /// <summary>
        /// Resets the machine; afterwards the canisters are read again.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            if (this.dradetecDispenser != null)
            {
                this.dradetecDispenser.OnResetDone += this.DradetecDispenser_OnResetDone;
                this.dradetecDispenser.StartReset();
            }
        }

        private void DradetecDispenser_OnResetDone(int resultCode, string errorText)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DradetecDispenserDelegate(this.DradetecDispenser_OnResetDone), new object[] { resultCode, errorText });
                return;
            }
            this.dradetecDispenser.OnResetDone -= this.DradetecDispenser_OnResetDone;
            this.UpdateAll();
            Dialogs.ShowMessage("Reset", resultCode, errorText);
        }
    }
}
