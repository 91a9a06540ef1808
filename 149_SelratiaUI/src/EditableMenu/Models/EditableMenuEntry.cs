/*
 * Holds one editable menu entry. Its Guid identity is fixed at construction. Its index, text and
 * current flag change through SetValue so observers are notified.
 */
using System;

using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using ObriLin.Core.Notification;

namespace Selratia.Ui.EditableMenu.Models
{
    public class EditableMenuEntry : NotifyingObject
    {
        private readonly Guid oid;
        private int index;
        private string text;
        private bool isCurrent;

        /// <summary>
        /// Takes a fresh sequential Guid and leaves Index at 0, Text null and IsCurrent false.
        /// </summary>
        public EditableMenuEntry()
        {
            this.oid = SequentialGuidCreator.NewGuid();
        }

        /// <summary>
        /// Keeps the caller's Guid, so an entry can be rebuilt with a known identity. The values go
        /// through the property setters.
        /// </summary>
        public EditableMenuEntry(Guid oid, int index, string text, bool isCurrent)
        {
            this.oid = oid;
            Index = index;
            Text = text;
            IsCurrent = isCurrent;
        }

        /// <summary>
        /// Like the Guid overload, but it generates a new sequential Guid.
        /// </summary>
        public EditableMenuEntry(int index, string text, bool isCurrent)
        {
            this.oid = SequentialGuidCreator.NewGuid();
            Index = index;
            Text = text;
            IsCurrent = isCurrent;
        }

        public Guid Oid => oid;
        public int Index { get => index; set => SetValue(ref index, value); }

        public string Text { get => text; set => SetValue(ref text, value); }
        public bool IsCurrent { get => isCurrent; set => SetValue(ref isCurrent, value); }
    }
}
