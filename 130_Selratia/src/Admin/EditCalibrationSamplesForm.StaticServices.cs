/*
 * Resolves a logger and an instrument type service once for the form type through the service
 * locator's object factory. If that factory is null when the type is initialized, the
 * null-conditional call leaves both fields null, and being static readonly they are not reassigned
 * later.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;

using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Admin;

public partial class EditCalibrationSamplesForm : PopupForm
{
    static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(EditCalibrationSamplesForm));
    static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();
}
