/*
 * Factory contract for four WinForms windows; the product template editor can be requested from a
 * Guid id, asynchronously, or from a ProductTemplate instance, synchronously.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.WinForms.Windows.Interfaces.Ui;

public interface IClassicMainFormFactory
{
    Form CreateAniloxRollerForm();
    /// <summary>
    /// Takes the same four flags as the synchronous overload, but the form is delivered through a
    /// Task.
    /// </summary>
    Task<Form> CreateProductTemplateEditorWindowAsync(Guid id, bool isProductionMode, bool hasEditPermission,
        bool remoteCalculationAllowed, bool localCalculationAllowed);
    Form CreateProductTemplateEditorWindow(ProductTemplate productTemplate, bool isProductionMode, bool hasEditPermission,
        bool remoteCalculationAllowed, bool localCalculationAllowed);
    Form CreateInstrumentDataTransferWindow();
}
