/*
 * Exposes one flag telling whether an implementation carries style values.
 */
namespace Selratia.Framework.Abstractions.Style
{
    public interface IStyleDefinition
    {
        public bool HasStyleDefined { get; }
    }
}
