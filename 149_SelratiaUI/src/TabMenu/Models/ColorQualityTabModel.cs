/*
 * Extends a tab model with a data context passed in at construction. Attributes keep the context
 * out of UI serialization and JSON. On dispose it releases the context, when the context
 * implements IDisposable, before the base disposes its sub-menus.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.DataContext;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.TabMenu.ViewModels;
using Newtonsoft.Json;
using System;

namespace Selratia.Ui.TabMenu.Models
{
    public class ColorQualityTabModel : TabModel
    {
        public ColorQualityTabModel(TabMenuViewModel parent, IColibriLoggerSingleton logger, IColibriDataContext dataContext)
            : base(parent, logger)
        {
            DataContext = dataContext;
        }

        [DoNotSerializeToUi]
        [JsonIgnore]
        public IColibriDataContext DataContext { get; }

        public override void Dispose()
        {
            (DataContext as IDisposable)?.Dispose();
            base.Dispose();
        }
    }
}
