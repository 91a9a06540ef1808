/*
 * An IWinFormsService that reports the current app domain's base directory as the application path
 * and always reports no terminal server session.
 */
using System;
using Selratia.Domain.WinForms.Interfaces.Services;

namespace Selratia.Domain.WinForms.Services;

internal class DummyWinFormsService : IWinFormsService
{
	#region IWinFormsService Members

	/// <inheritdoc />
	public string ApplicationPath
	{
		get { return AppDomain.CurrentDomain.BaseDirectory; }
	}

	/// <inheritdoc />
	public bool TerminalServerSession
	{
		get { return false; }
	}

	#endregion
}
