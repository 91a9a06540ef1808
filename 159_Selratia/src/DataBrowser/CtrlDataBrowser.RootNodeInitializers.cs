/*
 * Builds the root folders of the left-hand tree, handles double-clicks and command events from the
 * tree and grid, and selects a folder node by expanding its parents. Each InitRoot method builds a
 * root node with its icon indices, text and context commands, which it looks up by name in
 * barMenuManager. It then hands the node to AddToTree, which takes treeLock and adds the node only
 * if that object is not already a top-level node. Some initializers keep the node they built on
 * the first call and others build a new one on every call. ExpandTreeNodes works down through
 * parent folder OIDs and relies on SelectTreeNode, which raises OnTreeItemSelectionChanged only
 * when the selection really moves.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Client;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.Domain;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using ProgressEventHandler = Selratia.DataBrowser.DataBrowserCommands.ProgressEventHandler;
using Constants = Selratia.Domain.Constants;

#endregion

namespace Selratia.DataBrowser;

public partial class CtrlDataBrowser : XtraUserControl, IDataBrowser, ISupportInitialize
{
    #region Event handlers

    /// <summary>
    /// The handler must only be attached to CommandSearchRecipe items, because the cast of e.Item
    /// throws InvalidCastException for any other bar item. The command runs against the main
    /// controller and whatever node currentTreeNode holds at click time, so a search started with
    /// no tree node chosen passes that field's current value.
    /// </summary>
    private void OnSearchRecipeClick(object? sender, ItemClickEventArgs e)
    {
        var cmd = (CommandSearchRecipe)e.Item;
        cmd.Execute(ColibriMainForm.GetMainController(), currentTreeNode);
    }

    /// <summary>
    /// Progress notifications are not handled inline. They are wrapped in a ProgressEventHandler
    /// that points at OnProgressChanged and routed through TryInvoke, with the original sender and
    /// arguments passed along unchanged.
    /// </summary>
    private void CmdOnProgressChanged(object? sender, ProgressEventArgs e) =>
        TryInvoke(new ProgressEventHandler(OnProgressChanged), sender, e);

    /// <summary>
    ///     Handles a double-click on the left hand side search tree. This can be used to show a dialog box to edit folder
    ///     properties or add items.
    /// </summary>
    private void TreeDbDoubleClick(object? sender, EventArgs e)
    {
        // Both conditions must hold: with no tree item selected, or with nobody subscribed to
        // OnSelectTreeItem, the double-click does nothing. The event arguments wrap the same
        // SelectedTreeItem that was tested.
        if ((SelectedTreeItem is not null) && (OnSelectTreeItem is not null))
        {
            OnSelectTreeItem(this, new SelratiaObjectEventArgs(SelectedTreeItem));
        }
    }

    /// <summary>
    ///     Handles a double-click on the right hand side search grid. This can be used to show a dialog box to edit folder
    ///     properties or add items.
    /// </summary>
    private void GridDbDoubleClick(object? sender, EventArgs e)
    {
        // SelectedItem is read once so that both events below test and use the same object, even
        // if a handler of the first event changes the grid selection.
        var item = SelectedItem;

        // This fires an event when a table cell (an item) is double clicked
        if ((item is not null) && (OnSelectGridItem is not null) &&
            !DevExpress.Utils.DXMouseEventArgs.GetMouseArgs((MouseEventArgs)e).Handled)
        {
            // Reached only when an item is selected, a subscriber exists and DevExpress has not
            // marked the mouse arguments as Handled. The cast in the condition assumes the
            // double-click event delivers MouseEventArgs, and any other EventArgs type throws
            // there.
            OnSelectGridItem(this, new SelratiaObjectEventArgs(item));
        }

        // Start an editing dialog box if desired (configured in ctrl's design/property)
        if ((item is not null) && (DoubleClickItem is not null))
        {
            // DoubleClickItem ignores both the Handled flag and OnSelectGridItem. A single
            // double-click can therefore raise both events, OnSelectGridItem first, or raise only
            // this one when the mouse arguments were handled.
            DoubleClickItem(this, EventArgs.Empty);
        }
    }

    #endregion

    #region Design initialisers

    /// <summary>
    /// Builds the spectrometer branch for the given driver. Only the presence of a capability key
    /// matters, and the dictionary values are never read. Each present key adds one fixed child
    /// folder, in the order history, standards, samples. Each child field is assigned only when its
    /// key is present, so an absent key leaves that field with whatever it held before. The root
    /// node is rebuilt on every call.
    /// </summary>
    private void InitRootSpectrometer(
        Selratia.Spectrometer.Legacy.Abstractions.ISpectroDriverV2 driver,
        IDictionary<DeviceCapability, object> capabilities)
    {
        // Unlike the other roots, this one is a SpectrometerNode built from the driver. Its
        // caption is the driver's display name rather than a localized literal, and its icon pair
        // is 22/23.
        rootSpectrometer = new SpectrometerNode(SpectrometerNode.NODE_TYPE.ROOT, barMenuManager, popupMenu, driver)
        {
            MyOID = Constants.SPECTROMETER_FOLDERS.ROOT,
            FolderType = Constants.FolderType.SpectroMeter,
            Text = driver.DriverDisplayName,
            ImageIndex = 22,
            SelectedImageIndex = 23
        };

        // Expansion is requested while the node has no children and before AddToTree attaches it
        // to treeDb.
        rootSpectrometer.Expand();

        // Station history
        if (capabilities.ContainsKey(DeviceCapability.DownloadOfPreviouslyMeasuredSamples))
        {
            // The history folder copies the root's icon indices, 22 and 23, so it shows the
            // spectrometer icon and not a folder icon of its own.
            downloadHistoryNode = new SpectrometerNode(
                SpectrometerNode.NODE_TYPE.FIXED_FOLDER,
                barMenuManager,
                popupMenu,
                driver)
            {
                Text = Lit["RECENT_MEASUREMENTS"],
                DeviceCapability = DeviceCapability.DownloadOfPreviouslyMeasuredSamples,
                MyOID = Constants.SPECTROMETER_FOLDERS.HISTORY,
                FolderType = Constants.FolderType.SpectroMeter,
                ImageIndex = rootSpectrometer.ImageIndex,
                SelectedImageIndex = rootSpectrometer.SelectedImageIndex
            };
            rootSpectrometer.Nodes.Add(downloadHistoryNode);
        }

        // Download standards
        if (capabilities.ContainsKey(DeviceCapability.DownloadOfOalibsStandards))
        {
            // The caption comes from CustomizedLiterals.Standards and the icons 10/11 are the same
            // as those InitRootStandard gives the standards root. The downloaded-standards folder
            // therefore looks like the main standards root.
            downloadStandardNode = new SpectrometerNode(
                SpectrometerNode.NODE_TYPE.FIXED_FOLDER,
                barMenuManager,
                popupMenu,
                driver)
            {
                Text = CustomizedLiterals.Standards,
                DeviceCapability = DeviceCapability.DownloadOfOalibsStandards,
                MyOID = Constants.SPECTROMETER_FOLDERS.STANDARD,
                FolderType = Constants.FolderType.SpectroMeter,
                ImageIndex = 10,
                SelectedImageIndex = 11
            };
            rootSpectrometer.Nodes.Add(downloadStandardNode);
        }

        // Download samples
        if (capabilities.ContainsKey(DeviceCapability.DownloadOfOalibsSamples))
        {
            // Icons 0/1 are the ones InitRootCatalog uses for the catalog root.
            downloadSampleNode = new SpectrometerNode(
                SpectrometerNode.NODE_TYPE.FIXED_FOLDER,
                barMenuManager,
                popupMenu,
                driver)
            {
                Text = Lit["SAMPLES"],
                DeviceCapability = DeviceCapability.DownloadOfOalibsSamples,
                MyOID = Constants.SPECTROMETER_FOLDERS.SAMPLE,
                FolderType = Constants.FolderType.SpectroMeter,
                ImageIndex = 0,
                SelectedImageIndex = 1
            };
            rootSpectrometer.Nodes.Add(downloadSampleNode);
        }

        // Children are added before the root is attached, so the whole branch enters treeDb in a
        // single AddToTree call.
        AddToTree(rootSpectrometer);
    }

    /// <summary>
    /// Adds a node at the top level of treeDb unless that exact node object is already there. Only
    /// top-level nodes are checked. The lock makes the Contains check and the Add one step for
    /// callers that share treeLock, so two callers cannot both pass the check and add the same node
    /// twice.
    /// </summary>
    private void AddToTree(SelratiaNode node)
    {
        lock (treeLock)
        {
            if (!treeDb.Nodes.Contains(node))
            {
                treeDb.Nodes.Add(node);
            }
        }
    }


    /// <summary>
    /// The node is created once, but both command arrays sit outside the null check and are rebuilt
    /// from barMenuManager on every call. Repeat calls therefore refresh the commands while keeping
    /// the same node object.
    /// </summary>
    private void InitRootColorantSet()
    {
        // Initialize only once.
        if (rootColorantSets is null)
        {
            // The caption is passed both to the constructor and to Text, with the same literal in
            // each place.
            rootColorantSets = new NodeRootColibriFolder(
                Constants.FolderType.ColorantSet,
                LiteralsResx.COLORANT_SETS,
                barMenuManager,
                popupMenu,
                Constants.FolderType.ColorantSet.RootFolderOid)
            {
                ImageIndex = 8,
                SelectedImageIndex = 9,
                Text = LiteralsResx.COLORANT_SETS
            };
        }

        // These five commands go into CommandsToInherit. The root's own Commands below holds only
        // the new-folder command.
        rootColorantSets.CommandsToInherit = new BarItem[]
                                             {
                                                 barMenuManager.Items["CmdNewFolderColorantSet"],
                                                 barMenuManager.Items["CmdRenameFolderColorantSet"],
                                                 barMenuManager.Items["CmdDeleteFolder"],
                                                 barMenuManager.Items["CmdPasteColorantSet"],
                                                 barMenuManager.Items["CmdImportColorantSet"]
                                             };
        rootColorantSets.Commands = new BarItem[]
                                    {
                                        barMenuManager.Items["CmdNewFolderColorantSet"]
                                    };

        // On a repeat call this is the same object that was added before, so AddToTree's Contains
        // check stops a second copy.
        AddToTree(rootColorantSets);
    }


    /// <summary>
    ///     Adds the "Can" root folder to the tree.
    /// </summary>
    private void InitRootCan()
    {
        // Init only once
        if (rootCans is null)
        {
            // The command arrays are set inside the object initializer, which runs only when the
            // node is first created. Later calls keep the six inherited commands and two own
            // commands from the first call and only re-run AddToTree.
            rootCans = new NodeRootColibriFolder(Constants.FolderType.Can,
                                                 LiteralsResx.CANS,
                                                 barMenuManager,
                                                 popupMenu,
                                                 Constants.FolderType.Can.RootFolderOid)
            {
                CommandsToInherit =

                [
                    barMenuManager.Items["CmdNewFolderCan"],
                    barMenuManager.Items["CmdCloneFolderCan"],
                    barMenuManager.Items["CmdPasteFolderCan"],
                    barMenuManager.Items["CmdDeleteFolderCan"],
                    barMenuManager.Items["CmdRenameFolderCan"],
                    barMenuManager.Items["CmdCanPaste"]
                ],

                Commands =

                [
                    barMenuManager.Items["CmdNewFolderCan"],
                    barMenuManager.Items["CmdPasteFolderCan"]
                ],
                ImageIndex = 12,
                SelectedImageIndex = 13,
                Text = LiteralsResx.CANS
            };
        }

        AddToTree(rootCans);
    }

    /// <summary>
    /// Created once with three inherited commands (new, delete, rename) and only the new-folder
    /// command as its own. Later calls just re-add the same node object.
    /// </summary>
    private void InitRootProductionData()
    {
        if (rootProductionData is null)
        {
            rootProductionData =
                new NodeRootColibriFolder(Constants.FolderType.ProductionData,
                                          LiteralsResx.PRODUCTION_DATA,
                                          barMenuManager,
                                          popupMenu,
                                          Constants.FolderType.ProductionData.RootFolderOid)
                {
                    CommandsToInherit = new BarItem[]
                                        {
                                            barMenuManager.Items["CmdNewFolderProductionData"],
                                            barMenuManager.Items["CmdDeleteFolderProductionData"],
                                            barMenuManager.Items["CmdRenameFolderProductionData"]
                                        },
                    Commands = new BarItem[]
                               {
                                   barMenuManager.Items["CmdNewFolderProductionData"],
                               },
                    ImageIndex = 14,
                    SelectedImageIndex = 15,
                    Text = LiteralsResx.PRODUCTION_DATA
                };
        }

        AddToTree(rootProductionData);
    }

    /// <summary>
    /// CmdNewQCTemplate is in the inherited list but not in the root's own Commands, which holds
    /// only the new-folder command.
    /// </summary>
    private void InitRootQcMethod()
    {
        // Init only once
        if (rootQcMethod is null)
        {
            rootQcMethod = new NodeRootColibriFolder(Constants.FolderType.QcTemplateFolder,
                                                     LiteralsResx.QC_TEMPLATES,
                                                     barMenuManager,
                                                     popupMenu,
                                                     Constants.FolderType.QcTemplateFolder.RootFolderOid)
            {
                CommandsToInherit = new BarItem[]
                                    {
                                        barMenuManager.Items["CmdNewQCTemplate"],
                                        barMenuManager.Items["CmdNewFolderQCMethod"],
                                        barMenuManager.Items["CmdDeleteFolderQCMethod"],
                                        barMenuManager.Items["CmdRenameFolderQCMethod"]
                                    },
                Commands = new BarItem[]
                           {
                               barMenuManager.Items["CmdNewFolderQCMethod"]
                           },
                ImageIndex = 16,
                SelectedImageIndex = 17,
                Text = LiteralsResx.QC_TEMPLATES
            };
        }

        AddToTree(rootQcMethod);
    }

    /// <summary>
    /// This root has eleven inherited commands and four of its own. The search, new-folder,
    /// paste-folder and import commands appear in both lists.
    /// </summary>
    private void InitRootQcJob()
    {
        // Init only once
        if (rootQcJob is null)
        {
            rootQcJob = new NodeRootColibriFolder(Constants.FolderType.QcJobFolder,
                                                  LiteralsResx.QC_JOBS,
                                                  barMenuManager,
                                                  popupMenu,
                                                  Constants.FolderType.QcJobFolder.RootFolderOid)
            {
                CommandsToInherit = new BarItem[]
                                    {
                                        barMenuManager.Items["CmdSearchQCJob"],
                                        barMenuManager.Items["CmdNewFolderQCJob"],
                                        barMenuManager.Items["CmdCopyFolderQCJob"],
                                        barMenuManager.Items["CmdPasteFolderQCJob"],
                                        barMenuManager.Items["CmdDeleteFolderQCJob"],
                                        barMenuManager.Items["CmdRenameFolderQCJob"],
                                        barMenuManager.Items["CmdExportFolderQCJob"],
                                        barMenuManager.Items["CmdImportFolderQCJob"],
                                        barMenuManager.Items["CmdEnterpriseImportQcJob"],
                                        barMenuManager.Items["CmdReportFolderQCJob"],
                                        barMenuManager.Items["CmdReportFromTemplateFolderQCJob"]
                                    },
                Commands =

                [
                    barMenuManager.Items["CmdSearchQCJob"],
                    barMenuManager.Items["CmdNewFolderQCJob"],
                    barMenuManager.Items["CmdPasteFolderQCJob"],
                    barMenuManager.Items["CmdImportFolderQCJob"]
                ],
                ImageIndex = 20,
                SelectedImageIndex = 21,
                Text = LiteralsResx.QC_JOBS
            };
        }

        AddToTree(rootQcJob);
    }

    /// <summary>
    /// The caption is built by formatting LiteralsResx.Z0Templates with
    /// CustomizedLiterals.Standard. The same call is made twice, once for the constructor and once
    /// for Text, so the two strings are identical as long as those literals do not change between
    /// the calls.
    /// </summary>
    private void InitRootStandardTemplate()
    {
        // Create instance only the first time, subsequent calls here just add the instance.
        if (rootStandardTemplate is null)
        {
            rootStandardTemplate = new NodeRootColibriFolder(Constants.FolderType.StandardTemplate,
                                                             String.Format(LiteralsResx.Z0Templates,
                                                                       CustomizedLiterals.Standard),
                                                             barMenuManager, popupMenu, Constants.FolderType.StandardTemplate.RootFolderOid)
            {
                CommandsToInherit = new BarItem[]
                                    {
                                        barMenuManager.Items["CmdNewFolderStandardTemplate"],
                                        barMenuManager.Items["CmdDeleteFolderStandardTemplate"],
                                        barMenuManager.Items["CmdRenameFolderStandardTemplate"],
                                        barMenuManager.Items["CmdCopyFolderStandardTemplate"],
                                        barMenuManager.Items["CmdCloneFolderStandardTemplate"],
                                        barMenuManager.Items["CmdPasteFolderStandardTemplate"]
                                    },
                Commands = new BarItem[]
                           {
                               barMenuManager.Items["CmdNewFolderStandardTemplate"],
                               barMenuManager.Items["CmdPasteFolderStandardTemplate"]
                           },
                ImageIndex = 24,
                SelectedImageIndex = 25,
                Text = String.Format(LiteralsResx.Z0Templates, CustomizedLiterals.Standard)
            };
        }

        AddToTree(rootStandardTemplate);
    }

    /// <summary>
    /// Created once, with five inherited folder commands and two of its own: new folder and paste
    /// folder.
    /// </summary>
    private void InitRootReportTemplate()
    {
        // Create instance only the first time, subsequent calls here just add the instance.
        if (rootReportTemplate is null)
        {
            rootReportTemplate = new NodeRootColibriFolder(Constants.FolderType.ReportTemplate,
                                                           LiteralsResx.REPORT_TEMPLATES,
                                                           barMenuManager, popupMenu, Constants.FolderType.ReportTemplate.RootFolderOid)
            {
                CommandsToInherit = new BarItem[]
                                    {
                                        barMenuManager.Items["CmdNewFolderReportTemplate"],
                                        barMenuManager.Items["CmdDeleteFolderReportTemplate"],
                                        barMenuManager.Items["CmdRenameFolderReportTemplate"],
                                        barMenuManager.Items["CmdCopyFolderReportTemplate"],
                                        barMenuManager.Items["CmdPasteFolderReportTemplate"]
                                    },
                Commands = new BarItem[]
                           {
                               barMenuManager.Items["CmdNewFolderReportTemplate"],
                               barMenuManager.Items["CmdPasteFolderReportTemplate"]
                           },
                ImageIndex = 26,
                SelectedImageIndex = 27,
                Text = LiteralsResx.REPORT_TEMPLATES
            };
        }

        AddToTree(rootReportTemplate);
    }

    /// <summary>
    /// Created once, with three inherited commands and only the new-folder command as its own. The
    /// icon pair is 28/29.
    /// </summary>
    private void InitRootProductTemplate()
    {
        // Create instance only the first time, subsequent calls here just add the instance.
        if (rootProductTemplate is null)
        {
            rootProductTemplate = new NodeRootColibriFolder(Constants.FolderType.ProductTemplate,
                                                            LiteralsResx.ProductTemplates,
                                                            barMenuManager,
                                                            popupMenu,
                                                            Constants.FolderType.ProductTemplate.RootFolderOid)
            {
                CommandsToInherit = new BarItem[]
                                    {
                                        barMenuManager.Items["CmdNewFolderProductTemplate"],
                                        barMenuManager.Items["CmdDeleteFolderProductTemplate"],
                                        barMenuManager.Items["CmdRenameFolderProductTemplate"]
                                    },
                Commands = new BarItem[]
                           {
                               barMenuManager.Items["CmdNewFolderProductTemplate"]
                           },
                ImageIndex = 28,
                SelectedImageIndex = 29,
                Text = LiteralsResx.ProductTemplates
            };
        }

        AddToTree(rootProductTemplate);
    }

    /// <summary>
    /// There is no null check, so every call builds a new node, replaces rootCalibrationBackings
    /// and passes the new object to AddToTree. Text is not set in the initializer. The icons 2/3
    /// are the same as the plain backing root.
    /// </summary>
    private void InitRootCalibrationBacking()
    {
        // The root has ten inherited commands and four of its own. The own list covers search, new
        // folder, paste folder and import.
        rootCalibrationBackings =
            new NodeRootColibriFolder(Constants.FolderType.CalibrationBacking,
                                      LiteralsResx.CALIBRATION_SUBSTRATES,
                                      barMenuManager, popupMenu, Constants.FolderType.CalibrationBacking.RootFolderOid)
            {
                CommandsToInherit =
                new BarItem[]
                {
                    barMenuManager.Items["CmdSearchSampleCalibrationBacking"],
                    barMenuManager.Items["CmdNewFolderCalibrationBacking"],
                    barMenuManager.Items["CmdCopyFolderCalibrationBacking"],
                    barMenuManager.Items["CmdCloneFolderCalibrationBacking"],
                    barMenuManager.Items["CmdPasteFolderCalibrationBacking"],
                    barMenuManager.Items["CmdDeleteFolderCalibrationBacking"],
                    barMenuManager.Items["CmdRenameCalibrationBacking"],
                    barMenuManager.Items["CmdImportFolderCalibrationBacking"],
                    barMenuManager.Items["CmdExportFolderCalibrationBacking"],
                    barMenuManager.Items["CmdPasteSampleCalibrationBacking"]
                },
                Commands =

                [
                    barMenuManager.Items["CmdSearchSampleCalibrationBacking"],
                    barMenuManager.Items["CmdNewFolderCalibrationBacking"],
                    barMenuManager.Items["CmdPasteFolderCalibrationBacking"],
                    barMenuManager.Items["CmdImportFolderCalibrationBacking"],
                ],
                ImageIndex = 2, SelectedImageIndex = 3
            };

        AddToTree(rootCalibrationBackings);
    }

    /// <summary>
    /// Like the calibration root, this one is rebuilt on each call without a Text assignment and
    /// uses the icon pair 2/3. The two roots differ in folder type, root OID, caption literal and
    /// command names.
    /// </summary>
    private void InitRootBacking()
    {
        rootBackings = new NodeRootColibriFolder(Constants.FolderType.Backing,
                                                 LiteralsResx.SUBSTRATES,
                                                 barMenuManager, popupMenu, Constants.FolderType.Backing.RootFolderOid)
        {
            CommandsToInherit = new BarItem[]
                                {
                                    barMenuManager.Items["CmdSearchSampleBacking"],
                                    barMenuManager.Items["CmdNewFolderBacking"],
                                    barMenuManager.Items["CmdCopyFolderBacking"],
                                    barMenuManager.Items["CmdCloneFolderBacking"],
                                    barMenuManager.Items["CmdPasteFolderBacking"],
                                    barMenuManager.Items["CmdDeleteFolderBacking"],
                                    barMenuManager.Items["CmdRenameFolderBacking"],
                                    barMenuManager.Items["CmdImportFolderBacking"],
                                    barMenuManager.Items["CmdExportFolderBacking"],
                                    barMenuManager.Items["CmdPasteSampleBacking"]
                                },
            Commands =

            [
                barMenuManager.Items["CmdSearchSampleBacking"],
                barMenuManager.Items["CmdNewFolderBacking"],
                barMenuManager.Items["CmdPasteFolderBacking"],
                barMenuManager.Items["CmdImportFolderBacking"],
            ],
            ImageIndex = 2, SelectedImageIndex = 3
        };

        AddToTree(rootBackings);
    }

    private void InitRootCatalog()
    {
        // A new node is built on every call. Its inherited list of twelve also includes the
        // enterprise import and export commands, which are not among its four own commands.
        rootCatalogs = new NodeRootColibriFolder(Constants.FolderType.Catalog,
                                                 LiteralsResx.CATALOGS, barMenuManager, popupMenu, Constants.FolderType.Catalog.RootFolderOid)
        {
            CommandsToInherit = new BarItem[]
                                {
                                    barMenuManager.Items["CmdSearchSampleCatalog"],
                                    barMenuManager.Items["CmdNewFolderCatalog"],
                                    barMenuManager.Items["CmdCopyFolderCatalog"],
                                    barMenuManager.Items["CmdCloneFolderCatalog"],
                                    barMenuManager.Items["CmdPasteFolderCatalog"],
                                    barMenuManager.Items["CmdDeleteFolderCatalog"],
                                    barMenuManager.Items["CmdRenameFolderCatalog"],
                                    barMenuManager.Items["CmdImportFolderCatalog"],
                                    barMenuManager.Items["CmdEnterpriseImportCatalog"],
                                    barMenuManager.Items["CmdExportFolderCatalog"],
                                    barMenuManager.Items["CmdEnterpriseExportFolderCatalog"],
                                    barMenuManager.Items["CmdPasteSampleCatalog"]
                                },
            Commands =

            [
                barMenuManager.Items["CmdSearchSampleCatalog"],
                barMenuManager.Items["CmdNewFolderCatalog"],
                barMenuManager.Items["CmdPasteFolderCatalog"],
                barMenuManager.Items["CmdImportFolderCatalog"],
            ],
            ImageIndex = 0, SelectedImageIndex = 1
        };

        AddToTree(rootCatalogs);
    }

    private void InitRootStandard()
    {
        // Like the catalog root, this one is rebuilt on every call with twelve inherited and four
        // own commands. Its caption comes from CustomizedLiterals.Standards rather than
        // LiteralsResx, and it uses the icon pair 10/11.
        rootStandards =
            new NodeRootColibriFolder(Constants.FolderType.Standard,
                                      CustomizedLiterals.Standards,
                                      barMenuManager, popupMenu, Constants.FolderType.Standard.RootFolderOid)
            {
                CommandsToInherit = new BarItem[]
                                    {
                                        barMenuManager.Items["CmdSearchSampleStandard"],
                                        barMenuManager.Items["CmdNewFolderStandard"],
                                        barMenuManager.Items["CmdCopyFolderStandard"],
                                        barMenuManager.Items["CmdCloneFolderStandard"],
                                        barMenuManager.Items["CmdPasteFolderStandard"],
                                        barMenuManager.Items["CmdDeleteFolderStandard"],
                                        barMenuManager.Items["CmdRenameFolderStandard"],
                                        barMenuManager.Items["CmdImportFolderStandard"],
                                        barMenuManager.Items["CmdEnterpriseImportStandard"],
                                        barMenuManager.Items["CmdExportFolderStandard"],
                                        barMenuManager.Items["CmdEnterpriseExportFolderStandard"],
                                        barMenuManager.Items["CmdPasteSampleStandard"]
                                    },
                Commands =

                [
                    barMenuManager.Items["CmdSearchSampleStandard"],
                    barMenuManager.Items["CmdNewFolderStandard"],
                    barMenuManager.Items["CmdPasteFolderStandard"],
                    barMenuManager.Items["CmdImportFolderStandard"],
                ],
                ImageIndex = 10, SelectedImageIndex = 11
            };

        AddToTree(rootStandards);
    }

    private void InitRootRecipe()
    {
        // The recipes root is built on FolderType.Result and that type's root OID, while the
        // caption is LiteralsResx.RECIPES. A new node is created on every call.
        rootRecipes =
            new NodeRootColibriFolder(Constants.FolderType.Result,
                                      LiteralsResx.RECIPES,
                                      barMenuManager, popupMenu, Constants.FolderType.Result.RootFolderOid)
            {
                CommandsToInherit = new BarItem[]
                                    {
                                        barMenuManager.Items["CmdSearchRecipes"],
                                        barMenuManager.Items["CmdNewFolderRecipe"],
                                        barMenuManager.Items["CmdCopyFolderRecipe"],
                                        barMenuManager.Items["CmdCloneFolderRecipe"],
                                        barMenuManager.Items["CmdPasteFolderRecipe"],
                                        barMenuManager.Items["CmdDeleteFolderRecipe"],
                                        barMenuManager.Items["CmdRenameFolderRecipe"],
                                        barMenuManager.Items["CmdImportFolderRecipe"],
                                        barMenuManager.Items["CmdEnterpriseImportFolderRecipe"],
                                        barMenuManager.Items["CmdExportFolderRecipe"],
                                        barMenuManager.Items["CmdEnterpriseExportFolderRecipe"],
                                        barMenuManager.Items["CmdPasteRecipe"]
                                    },
                Commands =

                [
                    barMenuManager.Items["CmdSearchRecipes"],
                    barMenuManager.Items["CmdNewFolderRecipe"],
                    barMenuManager.Items["CmdPasteFolderRecipe"],
                    barMenuManager.Items["CmdImportFolderRecipe"],
                ],
                ImageIndex = 4,
                SelectedImageIndex = 5
            };

        AddToTree(rootRecipes);
    }

    private void InitRootTemplate()
    {
        // A new node is built on every call. It has nine inherited commands and three of its own,
        // with no search command in either list. The icon pair is 6/7.
        rootTemplates = new NodeRootColibriFolder(Constants.FolderType.Template,
                                                  LiteralsResx.TEMPLATES,
                                                  barMenuManager, popupMenu, Constants.FolderType.Template.RootFolderOid)
        {
            CommandsToInherit = new BarItem[]
                                {
                                    barMenuManager.Items["CmdNewFolderTemplate"],
                                    barMenuManager.Items["CmdCopyFolderTemplate"],
                                    barMenuManager.Items["CmdCloneFolderTemplate"],
                                    barMenuManager.Items["CmdPasteFolderTemplate"],
                                    barMenuManager.Items["CmdDeleteFolderTemplate"],
                                    barMenuManager.Items["CmdRenameFolderTemplate"],
                                    barMenuManager.Items["CmdImportFolderTemplate"],
                                    barMenuManager.Items["CmdExportFolderTemplate"],
                                    barMenuManager.Items["CmdPasteTemplate"]
                                },
            Commands =

            [
                barMenuManager.Items["CmdNewFolderTemplate"],
                barMenuManager.Items["CmdPasteFolderTemplate"],
                barMenuManager.Items["CmdImportFolderTemplate"],
            ],
            ImageIndex = 6,
            SelectedImageIndex = 7
        };

        AddToTree(rootTemplates);
    }

    #endregion

    #region Protected Functions

    /// <summary>
    /// Looks up the row's Folder_OID among startNode's direct children only.
    /// </summary>
    private bool SelectTreeNode(TreeNode startNode, FolderDS.FolderRow folderRow) =>
        SelectTreeNode(startNode, folderRow.Folder_OID);


    /// <summary>
    /// Only the direct children of startNode are searched, not deeper levels. Every child is cast
    /// to SelratiaNode, so a plain TreeNode child throws. The loop stops at the first child whose
    /// OID matches.
    /// </summary>
    private bool SelectTreeNode(TreeNode startNode, Guid oid)
    {
        var found = false;
        for (var node = 0; (node < startNode.Nodes.Count) && !found; node++)
        {
            if (((SelratiaNode)startNode.Nodes[node]).OID == oid)
            {
                found = true;
                // The selection is reassigned only when it differs from the match. Matching the
                // node that is already selected returns true without raising the event. The
                // current selection is also cast to SelratiaNode, so a plain TreeNode selected in
                // treeDb would throw here.
                if ((treeDb.SelectedNode is null) ||
                    ((SelratiaNode)treeDb.SelectedNode).OID != oid)
                {
                    // EnsureVisible expands the collapsed ancestors of the node and scrolls it
                    // into view.
                    treeDb.SelectedNode = startNode.Nodes[node];
                    startNode.Nodes[node].EnsureVisible();
                    if (OnTreeItemSelectionChanged is not null)
                    {
                        // The event carries SelectedTreeItem as read after the new selection has
                        // been set.
                        OnTreeItemSelectionChanged(this, new SelratiaObjectEventArgs(SelectedTreeItem));
                    }
                }
            }
        }

        return found;
    }

    /// <summary>
    /// Tries to select folderRow below startNode. With no parent OIDs, or with exactly one parent
    /// equal to the row's Parent_Folder_OID, the folder is looked for only among startNode's direct
    /// children. Otherwise each child whose OID is any entry in parentOiDs is expanded, searched
    /// for the folder, and then descended into recursively with the same array. The array is walked
    /// from the last index to the first, so the last entry is matched first at each level.
    /// </summary>
    private void ExpandTreeNodes(Guid[] parentOiDs, TreeNode startNode, FolderDS.FolderRow folderRow)
    {
        if (parentOiDs.Length == 0)
        {
            if (SelectTreeNode(startNode, folderRow))
            {
                return;
            }
        }
        else if ((parentOiDs.Length == 1) &&
                 (parentOiDs[0] == folderRow.Parent_Folder_OID))
        {
            if (SelectTreeNode(startNode, folderRow))
            {
                return;
            }
        }
        else
        {
            // Example with parentOiDs [B, A], where A is under startNode, B is under A and the
            // folder F is under B. At root level the loop tests A first (index 1) and finds it.
            // The folder is not under A, so the method recurses into A. There B (index 0) matches,
            // and F is selected under B. The inner call returns, but the outer loop keeps scanning
            // its own level for B and finds nothing more.
            for (var node = parentOiDs.Length - 1; node >= 0; node--)
            {
                for (var item = 0; item < startNode.Nodes.Count; item++)
                {
                    if (((SelratiaNode)startNode.Nodes[item]).OID == parentOiDs[node])
                    {
                        // The parent is expanded before its children are searched, even when the
                        // folder turns out not to be among them.
                        startNode.Nodes[item].Expand();
                        if (SelectTreeNode(startNode.Nodes[item], folderRow))
                        {
                            return;
                        }
                        // The result of the recursive call is not checked. After a successful
                        // selection deeper down, this level carries on with its remaining children
                        // and OIDs, and the fallback below leaves the selection alone because
                        // SelectedNode is then set.
                        ExpandTreeNodes(parentOiDs, startNode.Nodes[item], folderRow);
                    }
                }
            }
        }

        // Fallback for when nothing has been selected: startNode itself becomes the selection.
        // This direct assignment does not go through SelectTreeNode, so OnTreeItemSelectionChanged
        // is not raised. In a recursive call, it can leave an intermediate parent folder selected
        // when the target folder was not found.
        if (treeDb.SelectedNode is null)
        {
            treeDb.SelectedNode = startNode;
        }
    }

    #endregion
}
