/*
 * Declares an IBO that links a sample and a template result within a design, exposing both objects
 * and their OIDs, a result IResult, nullable creation and modification dates, a Selected flag and
 * an IPassed status. Recalculate has a synchronous and an Async variant, both returning void, so
 * callers get no task to await.
 */
using System;
using System.Data;

namespace Selratia.Biz.Interfaces
{
    public interface IFeasibility : IBO
    {
        DataSet DataSet { get; }
        DataRow DataRow { get; }
        ISample Sample { get; }
        Guid SampleOID { get; }
        IResult Template { get; }
        Guid TemplateOID { get; }
        IResult Result { get; }
        IDesign Design { get; }
        Nullable<DateTime> CreationDate { get; set; }
        String Creator { get; set; }
        Nullable<DateTime> ModificationDate { get; set; }
        String Modifier { get; set; }
        Boolean Selected { get; set; }
        Int32 Number { get; }

        void Recalculate();
        void RecalculateAsync();
        void Delete();
        Domain.Interfaces.Biz.IPassed Passed { get; set; }
    }
}
