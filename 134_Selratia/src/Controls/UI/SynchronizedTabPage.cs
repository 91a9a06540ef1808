using System;
using DevExpress.XtraTab;
using System.Windows.Forms;
namespace Selratia.Controls.UI
{
	/// <summary>
	/// Summary description for SynchronizedTabPage.
	/// </summary>
	public class SynchronizedTabPage : DevExpress.XtraTab.XtraTabControl
	{
		private DevExpress.XtraTab.XtraTabControl otherTabControl;
		private System.ComponentModel.IContainer components;

		public SynchronizedTabPage()
		{
			InitializeComponent();
		}

		#region properties
		[System.ComponentModel.Category("SynchronizedTabPage")]
		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Browsable(false)]
		public XtraTabControl OtherTabControl
		{
			get
			{
				return otherTabControl;
			}
			set
			{
				otherTabControl = value;
				// Rebuilds all mirrored pages and registers the handlers again on every
				// assignment.
				UpdateTabPages(); // refreshes the tab pages
			}
		}
		#endregion

		/// <summary>
		/// Creates the tabs as they look in the other tab control
		/// </summary>
		private void UpdateTabPages()
		{
			TabPages.Clear(); // removes all the tabs and the contents
			if (otherTabControl != null) 
			{
				foreach(XtraTabPage otherPage in otherTabControl.TabPages) 
				{
					//Add all the tabs
					XtraTabPage myPage = TabPages.Add();
					//Update the visibility (hidden page stays an empty page)
					myPage.PageVisible = otherPage.PageVisible;

					CopyPageHeader(otherPage, myPage);
				}
				//Register the event handler. This will allow for lazy update of the tabs, i.e. 
				//the content of the tab will only be copied when the tab is first selected. 
				otherTabControl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.OtherTabControl_SelectedPageChanging);
				//The other also needs to reflect the tabs selected here.
				this.SelectedPageChanging +=new DevExpress.XtraTab.TabPageChangingEventHandler(this.SynchronizedTabPage_SelectedPageChanging);
				if (otherTabControl.SelectedTabPageIndex != -1) 
				{
					// Handler attached only while the page is disabled, then removed again.
					this.SelectedPageChanged +=new DevExpress.XtraTab.TabPageChangedEventHandler(this.SynchronizedTabPage_SelectedPageChanging);
					// The page shown in the other control is disabled here so one page cannot be
					// open in both.
					TabPages[otherTabControl.SelectedTabPageIndex].PageEnabled = false;			
					this.SelectedPageChanged -=new DevExpress.XtraTab.TabPageChangedEventHandler(this.SynchronizedTabPage_SelectedPageChanging);
				}

				//Go to the first page
				int secondPage = otherTabControl.SelectedTabPageIndex == 0 ? 1 : 0;
				if (TabPages.Count > secondPage) 
				{
					XtraTabPage page = this.TabPages[otherTabControl.SelectedTabPageIndex == 0 ? 1 : 0];
					TabPageChangedEventArgs changedEventArgs = new TabPageChangedEventArgs(null, page);
					TabPageChanged(this, otherTabControl, changedEventArgs);
				}
			}
		}

		public void HeaderChangedEvent(object sender, TabPageChangedEventArgs e)
		{
			DevExpress.XtraTab.XtraTabPage source = e.Page;
			// Index in the other control is reused here, which relies on both having the same page
			// order.
			int index = otherTabControl.TabPages.IndexOf(source);
			if (index!=-1)
			{
				XtraTabPage target = this.TabPages[index];
				CopyPageHeader(source, target);
			}
		}
		
		/// <summary>
		/// Copies the header of a tab page from the other tab control
		/// </summary>
		private static void CopyPageHeader(XtraTabPage otherPage, XtraTabPage myPage)
		{
			myPage.Text = otherPage.Text;
			myPage.Image = otherPage.Image;
			myPage.BackgroundImage = otherPage.BackgroundImage;
			myPage.ForeColor = otherPage.ForeColor;
			myPage.BackColor = otherPage.BackColor;
			myPage.Tooltip = otherPage.Tooltip;
		}

		/// <summary>
		/// A page in my tab control has changed
		/// </summary>
		private void SynchronizedTabPage_SelectedPageChanging(object sender, TabPageChangedEventArgs tabPageChangedEventArgs)
		{
			SynchronizedTabPage.TabPageChanged(this, this.otherTabControl, tabPageChangedEventArgs);
		}

		/// <summary>
		/// A page in the other tab control has changed
		/// </summary>
		private void OtherTabControl_SelectedPageChanging(object sender, TabPageChangedEventArgs tabPageChangedEventArgs)
		{
			SynchronizedTabPage.TabPageChanged(this.otherTabControl, this, tabPageChangedEventArgs);
		}

		/// <summary>
		/// Lazy update of the tab content and selects the appropriate tab
		/// </summary>
		private static void TabPageChanged(XtraTabControl changedControl, XtraTabControl otherControl, TabPageChangedEventArgs tabPageChangingEventArgs)
		{
			int indexOfSelectedPage = changedControl.TabPages.IndexOf(tabPageChangingEventArgs.Page);
			if(indexOfSelectedPage != -1) 
			{
				// A page with no controls has not received its content yet, so it is moved over
				// now.
				if (tabPageChangingEventArgs.Page.Controls.Count == 0)
					//Copy the content if this is the first time the tab is selected
					// We can't do this in teh OnInitialize as this becomes slower if many tab pages are created
					SynchronizedTabPage.CopyContent(otherControl, changedControl, indexOfSelectedPage);

				int indexOfPrevPage = changedControl.TabPages.IndexOf(tabPageChangingEventArgs.PrevPage);
				if (indexOfPrevPage != -1)
				{
					// Re-enables the page just left in the other control and disables the one now
					// shown, keeping them exclusive.
					otherControl.TabPages[indexOfPrevPage].PageEnabled = true;
					otherControl.TabPages[indexOfSelectedPage].PageEnabled = false;
				}
			}
		}

		/// <summary>
		/// Lazy update of the tab content
		/// </summary>
		private static void CopyContent(XtraTabControl fromTabControl, XtraTabControl toTabControl, int pageNumber)
		{
			XtraTabPage fromPage = fromTabControl.TabPages[pageNumber];
			XtraTabPage toPage = toTabControl.TabPages[pageNumber];
			if (!fromPage.PageVisible || !toPage.PageVisible)
				return;
			// Controls are moved, not copied: the source page is left empty and a later selection
			// moves them back.
			while(fromPage.Controls.Count > 0) 
			{
				Control moveControl = fromPage.Controls[0];
				fromPage.Controls.RemoveAt(0);
				toPage.Controls.Add(moveControl);
			}
		}

		public void UpdateTabVisibility(XtraTabPageCollection tabPages)
		{
			foreach(XtraTabPage page in tabPages)
			{
				// Uses each page's TabIndex as its position; entries beyond this control's pages
				// are skipped.
				if (TabPages.Count > page.TabIndex)
				{
					TabPages[page.TabIndex].PageVisible = page.PageVisible;
				}
			}
		}

		#region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SynchronizedTabPage));
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
