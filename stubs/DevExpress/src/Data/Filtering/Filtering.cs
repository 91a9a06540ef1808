// Stand-in written for this project for DevExpress (DevExpress.Data.Filtering): the error a
// filter expression raises when it cannot be understood.
using System;

namespace DevExpress.Data.Filtering;

/// <summary>A filter expression could not be compiled.</summary>
public class CriteriaCompilerException : Exception
{
    public CriteriaCompilerException(string message) : base(message) { }
}
