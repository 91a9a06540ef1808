/*
 * Exposes the application path and whether a terminal server session is active.
 */
namespace Selratia.Domain.WinForms.Interfaces.Services;

public interface IWinFormsService
{
    string ApplicationPath { get; } 
    bool TerminalServerSession { get; }
}
