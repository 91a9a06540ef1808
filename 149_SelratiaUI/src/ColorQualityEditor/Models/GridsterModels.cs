using System.Collections.ObjectModel;
using ObriLin.Core;
using ObriLin.Core.Notification;

namespace Selratia.Ui.ColorQualityEditor.Models;

public class Portlet : AdvancedNotifyingObject
{
	public string Title
	{
		get { return title; }
		set { SetValue(ref title, value); }
	}

	public string Icon
	{
		get { return icon; }
		set { SetValue(ref icon, value); }
	}

	public int Index
	{
		get { return index; }
		set { SetValue(ref index, value); }
	}

	public RamphastosViewModel? ViewModel
	{
		get { return viewModel; }
		set { SetValue(ref viewModel, value); }
	}

	private string title;
	private string icon;
	private int index;
	private RamphastosViewModel? viewModel;
}

public class PortletColumn : AdvancedNotifyingObject
{
	public int Index
	{
		get { return index; }
		set { SetValue(ref index, value); }
	}

	public string BsColumn
	{
		get { return bsColumn; }
		set { SetValue(ref bsColumn, value); }
	}

	public PortletColumn(string bsColumn)
	{
		BsColumn = bsColumn;

		Portlets = new ObservableCollection<Portlet>();
		
		// Every new column starts with these two fixed portlets, indexed 0 and 1.
		Portlets.Add(new Portlet{Title = "test1", Icon = "far fa-lemon", Index=0});

		Portlets.Add(new Portlet { Title = "test2", Icon = "far fa-lemon", Index = 1 });
	}

	public ObservableCollection<Portlet> Portlets
	{
		get { return portlets; }
		set { SetValue(ref portlets, value); }
	}


	private int index;
	private string bsColumn;
	private ObservableCollection<Portlet> portlets;
}

public class TabEntryModel : AdvancedNotifyingObject
{
	public string TabName
	{
		get { return tabName; }
		set { SetValue(ref tabName, value); }
	}

	public bool IsActive
	{
		get { return isActive; }
		set { SetValue(ref isActive, value); }
	}

	public int TabId
	{
		get { return tabId; }
		set { SetValue(ref tabId, value); }
	}

	/// <summary>
	/// String form of TabId; it is computed on each read, so it has no change notification of its
	/// own.
	/// </summary>
	public string TabIdStr => tabId+"";
	public string TabIcon
	{
		get { return tabIcon; }
		set { SetValue(ref tabIcon, value); }
	}

	internal RamphastosViewModel TabViewModel { get { return tabViewModel; } }

	public TabEntryModel(RamphastosViewModel tabViewModel)
	{
		this.tabViewModel = tabViewModel;

		// The icon gets a default here so that SetTabProperties only replaces it when a source
		// value exists.
		tabIcon = "fas fa-cog";
	}

	private string tabName;
	private bool isActive;
	private int tabId;
	private string tabIcon;
	private readonly RamphastosViewModel tabViewModel;
}

public class TabProvider : AdvancedNotifyingObject
{
	public TabProvider(ITabbedViewModel tabbedViewModel)
	{
		this.tabbedViewModel = tabbedViewModel;
		Tabs = new ObservableCollection<TabEntryModel>();
	}

	public void AddTab(RamphastosViewModel viewModel, string? tabName = null, string? tabIcon = null)
	{
		TabEntryModel newEntry = new TabEntryModel(viewModel);
		SetTabProperties(newEntry, tabName, tabIcon);
		// Ids are assigned from the count before adding, so with two tabs present the new one gets
		// 2 and equals its index in Tabs; SetCurrentTab relies on that, so tabs must not be
		// removed or reordered.
		newEntry.TabId = Tabs.Count;

		Tabs.Add(newEntry);

		// Only the first added tab is selected automatically; later tabs stay inactive until
		// SetCurrentTab is called.
		if (currentSelection == null)
		{
			SetCurrentTab(newEntry.TabId);
		}
	}

	/// <summary>
	/// Set the tab properties based on the provided tabName and tabIcon.
	/// </summary>
	/// <remarks>
	/// In addition to the explicitly provided values, if possible, tabName and tabIcon are extracted from the TabViewModel (if it is an ITabViewModel).
	/// That means the explicitly provided values have the highest priority, if those are not provided, the values from the TabViewModel are used, and if those are also not provided, the default values are used.
	///
	/// The default value for tabIcon is a default icon.
	/// </remarks>
	private void SetTabProperties(TabEntryModel tab, string? tabName = null, string? tabIcon = null)
	{
		// try to get values from ITabViewModel if available
		if (tab.TabViewModel is ITabViewModel tabViewModel)
		{
			if (tabName == null)
			{
				tab.TabName = tabViewModel.TabName;
			}
			if (tabIcon == null)
			{
				tab.TabIcon = tabViewModel.TabIcon;
			}
		}

		// Reached when no ITabViewModel supplied a name, or it supplied null; the explicit value
		// is then used, even if it is also null.
		if (tab.TabName == null)
		{
			tab.TabName = tabName;
		}
		// An explicit icon replaces the constructor default or the view model's icon; an
		// ITabViewModel that returned a null icon can still leave the icon null.
		if (tabIcon != null)
		{
			tab.TabIcon = tabIcon;
		}
	}

	public void SetCurrentTab(int tabId)
	{
		if (currentSelection != null)
		{
			// Reselecting the current tab returns early, so the tabbed view model is not
			// reassigned and no change notifications are raised.
			if (tabId == currentSelection.TabId)
			{
				return;
			}
			
			currentSelection.IsActive = false;	
		}

		// tabId is used as a list index, so an id outside 0..Count-1 throws
		// ArgumentOutOfRangeException.
		currentSelection = Tabs[tabId];
		currentSelection.IsActive = true;

		// The tabbed view model is updated last, after the active flags have been switched.
		tabbedViewModel.CurrentTabViewModel = currentSelection.TabViewModel;
	}

	public int GetCurrentTabId()
	{
		if (currentSelection != null)
		{
			return currentSelection.TabId;
		}

		// -1 means no tab has been selected yet, which only holds until the first AddTab.
		return -1;
	}

	private ObservableCollection<TabEntryModel> Tabs
	{
		get { return tabs; }
		set { SetValue(ref tabs, value); }
	}

	private ObservableCollection<TabEntryModel> tabs;
	private readonly ITabbedViewModel tabbedViewModel;
	private TabEntryModel currentSelection;
}
