/*
 * Contract for objects whose Enabled flag can be both read and set.
 */
namespace Selratia.Ui.Interfaces;

public interface IEnable
{
    public bool Enabled { get; set; }
}
