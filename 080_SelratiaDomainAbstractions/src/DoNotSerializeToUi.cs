using System;
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

/// <summary>
/// Can be used to forbid serialization to the ui, marks property with great importance!
/// </summary>
public class DoNotSerializeToUi : Attribute;
