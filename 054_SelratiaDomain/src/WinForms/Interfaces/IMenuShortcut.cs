/*
 * Settable menu shortcut record with label, connection string, active flag, numeric key and type
 * codes, and a parameter with its own label.
 */
namespace Selratia.Domain.WinForms.Interfaces;
 
public interface IMenuShortcut
{
    // ReSharper disable once UnusedMemberInSuper.Global
    int Number { get; set; }
    string ConnectionString { get; set; }
    bool Active { get; set; }
    string Label { get; set; }
    int Key { get; set; }
    int Type { get; set; }
    string Parameter { get; set; }
    string ParameterLabel { get; set; }
}
