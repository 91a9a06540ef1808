/*
 * Builds the list of conversion entries offered to the user and reports whether any entry may be
 * shown. The constructor resolves the two conversion commands once through the object factory.
 * Each query puts them in a fresh list, keeps only the enabled ones, turns each into a
 * ConversionUiModel and sorts the result by display name. The app-type flag captured at
 * construction gates only AtLeastOneEntryAllowed, not GetConversionModels.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Commands;
using Selratia.Framework.DependencyInjection;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.ConversionTools.Parent.Models;
using Selratia.Ui.ConversionTools.Parent.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.ConversionTools.Parent.InitializeHelper;

public class ConversionInitializeHelper : IConversionInitializeHelper
{
    private readonly QcJobConversionViewModelCommand qcJobConversionViewModelCommand;
    private readonly ClassicBrandConversionViewModelCommand classicBrandConversionViewModelCommand;
    /// <summary>
    /// Read once from IAppType.IsColibri at construction; later changes to the app type are not
    /// picked up.
    /// </summary>
    private readonly bool isSelratiaRichClient;

    public ConversionInitializeHelper(IObjectFactory objectFactory, IAppType appType)
    {
        isSelratiaRichClient = appType.IsColibri;

        qcJobConversionViewModelCommand = objectFactory.Create<QcJobConversionViewModelCommand>();

        classicBrandConversionViewModelCommand = objectFactory.Create<ClassicBrandConversionViewModelCommand>();
    }

    /// <summary>
    /// The order here does not decide the display order, since CreateList sorts by DisplayName.
    /// </summary>
    private List<IConversionCommand<ConversionViewModel, ColibriViewModel>> GetConversionCommands()
    {
        return new List<IConversionCommand<ConversionViewModel, ColibriViewModel>>
        {
            qcJobConversionViewModelCommand,
            classicBrandConversionViewModelCommand
        };
    }

    public IList<IConversionUiModel> GetConversionModels()
    {
        return CreateList(GetConversionCommands());
    }

    private static IList<IConversionUiModel> CreateList(IEnumerable<IConversionCommand<ConversionViewModel, ColibriViewModel>> commands)
    {
        IList<IConversionUiModel> conversionUiModelList = new List<IConversionUiModel>();
        // Example: if only the classic brand command is enabled, the result holds a single model.
        foreach (IConversionCommand<ConversionViewModel, ColibriViewModel> command in commands.Where(c => c.IsEnabled))
        {
            conversionUiModelList.Add(CreateModel(command));
        }

        // Sorting happens after the models are built because DisplayName is read from the models;
        // ToList returns a new list.
        return conversionUiModelList.OrderBy(i => i.DisplayName).ToList();
    }

    private static ConversionUiModel CreateModel(IConversionCommand<ConversionViewModel, ColibriViewModel> command)
    {
        // DisplayNameDelegate is called once here and its result is stored on the model; Id is
        // copied from the command's Identifier.
        ConversionUiModel model =
            new ConversionUiModel
            {
                Id = command.Identifier,
                DisplayNameDelegate = command.DisplayNameDelegate(),
                ConversionCommand = command
            };
        return model;
    }

    public bool AtLeastOneEntryAllowed
    {
        get
        {
            // Both conditions must hold: when IsColibri is false this returns false even if every
            // command is enabled.
            return isSelratiaRichClient && GetConversionCommands()
                .Any(command => command.IsEnabled);
        }
    }
}
