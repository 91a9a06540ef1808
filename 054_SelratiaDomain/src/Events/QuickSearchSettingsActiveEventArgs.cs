/*
 * Carries one mutable flag saying whether quick search settings are active. It stays false until
 * set.
 */
using System;

namespace Selratia.Domain.Events
{
    public class QuickSearchSettingsActiveEventArgs : EventArgs
    {
        private bool settingsActive;

        public bool SettingsActive
        {
            get { return settingsActive; }
            set { settingsActive = value; }
        }
    }
}
