/*
 * Describes a comparable value with an int code and its PassedEnum form, two possibly null names,
 * and two colours.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Biz;

public interface IPassed : IComparable
{
    int Code { get; }
    PassedEnum CodeEnum { get; }
    [MaybeNull]
    string Name { get; }
    [MaybeNull]
    string NameUntranslated { get; }


    SelratiaColor Color { get; }
    SelratiaColor ColorOpaque { get; }
}
