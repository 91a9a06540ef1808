/*
 * Opens the extended recipe search for the selected node, using that node's OID as the folder to
 * search in. It builds search arguments around the parent controller and its state. It adds a
 * Tinting action group (new order, open order) and an Export action group, each only when the
 * current principal holds the matching permission. It then hands the arguments to an
 * ExtendedSearchCommand taken from the controller state. The UserInterface override is empty, so
 * no dialog comes before Execute.
 */
using System;
using System.Collections.Generic;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Client;
using Selratia.Client.MenuCommands;
using Selratia.DataBrowser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Search.ExtendedSearch;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandSearchRecipe : CommandBase
    {
        public CommandSearchRecipe(string name)
            : base(name)
        {
        }

        #region Overrides of CommandBase

        public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
        {
        }
        
        #endregion

        public void Execute(MainController parentController, SelratiaNode actualNode)
        {
            Guid searchFolderOid = actualNode.OID;

            SearchTaskArgumentContainer searchTaskArgumentContainer = new SearchTaskArgumentContainer
                                                                          {
                                                                              ParentState = parentController.State,
                                                                              ParentController = parentController
                                                                          };

            IList<SearchActionGroup> searchActionGroupList = new List<SearchActionGroup>();
            // Each permission is checked on its own, so a user can get both groups, one, or
            // neither. With neither, the search still runs with an empty group list.
            if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.TintingAllowed))
            {
                SearchActionGroup searchActionGroup = new SearchActionGroup("Tinting", "Tinting");
                searchActionGroup.AddSearchAction(new SearchActionNewOrder(parentController));
                searchActionGroup.AddSearchAction(new SearchActionOpenOrder(parentController));
                searchActionGroupList.Add(searchActionGroup);
            }

            if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EnterpriseExport))
            {
                SearchActionGroup searchActionGroupExport = new SearchActionGroup("Export", "Export");
                searchActionGroupExport.AddSearchAction(new SearchActionExport(parentController));
                searchActionGroupList.Add(searchActionGroupExport);
            }

            searchTaskArgumentContainer.SearchActionGroups = searchActionGroupList;
            // The holder gets an empty Guid and an empty string; all the search data travels in
            // the argument container.
            TaskArgumentsHolder taskArgumentsHolder = new TaskArgumentsHolder(Guid.Empty,"", searchTaskArgumentContainer);
            // The search command is looked up in the shared controller state under a fixed key. If
            // no entry is there, or it is not an ExtendedSearchCommand, the method returns without
            // searching or reporting anything.
            if (parentController.State["{2573178B-E646-4deb-8C42-25FF3998D917}"] is ExtendedSearchCommand cmd)
            {
                cmd.Execute(taskArgumentsHolder, searchFolderOid, false);

            }
        }
    }
}
