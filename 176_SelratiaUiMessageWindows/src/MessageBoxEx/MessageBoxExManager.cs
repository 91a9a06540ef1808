using System;
using System.Collections.Generic;

namespace Selratia.Ui.Message.MessageBoxEx
{
	/// <summary>
	/// Creates message boxes and keeps the named ones, so a caller can fetch the same box again
	/// (for example to keep a "don't ask again" answer for the session) and drop it when done.
	/// Unnamed boxes are not kept.
	/// </summary>
	public static class MessageBoxExManager
	{
		private static readonly Dictionary<string, MessageBoxEx> messageBoxes = new Dictionary<string, MessageBoxEx>();
		private static readonly object sync = new object();

		/// <summary>A new unnamed message box.</summary>
		public static MessageBoxEx CreateMessageBox()
		{
			return CreateMessageBox(null);
		}

		/// <summary>
		/// A new message box; a non-null name keeps it under that name, and a name already in use
		/// throws.
		/// </summary>
		public static MessageBoxEx CreateMessageBox(string name)
		{
			var messageBox = new MessageBoxEx();
			if (name != null)
			{
				lock (sync)
				{
					if (messageBoxes.ContainsKey(name))
						throw new ArgumentException($"A message box named '{name}' already exists.", nameof(name));
					messageBoxes.Add(name, messageBox);
				}
			}
			return messageBox;
		}

		/// <summary>A new unnamed message box (an unnamed box is never found again).</summary>
		public static MessageBoxEx GetOrCreateMessageBox()
		{
			return CreateMessageBox(null);
		}

		/// <summary>The message box kept under the name, made and kept on first use.</summary>
		public static MessageBoxEx GetOrCreateMessageBox(string name)
		{
			if (name == null)
				return CreateMessageBox(null);
			lock (sync)
			{
				if (!messageBoxes.TryGetValue(name, out var messageBox))
				{
					messageBox = new MessageBoxEx();
					messageBoxes.Add(name, messageBox);
				}
				return messageBox;
			}
		}

		/// <summary>Forgets the message box kept under the name; an unknown name is ignored.</summary>
		public static void DeleteMessageBox(string name)
		{
			if (name == null)
				return;
			lock (sync)
			{
				messageBoxes.Remove(name);
			}
		}
	}
}
