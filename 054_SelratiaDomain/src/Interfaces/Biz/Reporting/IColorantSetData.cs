/*
 * Colorant set data for reports, carrying only its name.
 */
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Biz.Reporting;

public interface IColorantSetData
{
    string Name { get; }
}
