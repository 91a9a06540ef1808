/*
 * Base class for the data browser's detail panels. Subclasses read DataRow inside Init, so it must
 * be assigned before Init is called, and they record the outcome in IsInitialized.
 */
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using System;
using System.ComponentModel;

namespace Selratia.DataBrowser.DetailView;

public class DetailViewControl : DetachableUserControl
{
	private IContainer components;

	public DetailViewControl() {
		InitializeComponent();
	}

	/// <summary>
	/// Hidden keeps the designer from serializing this runtime-only value into InitializeComponent.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public System.Data.DataRow DataRow { get; set; }

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public SelratiaNode ColibriNode { get; set; }

	public virtual bool Init()
	{
		// The base Init always throws, so every concrete detail view has to override it.
		throw new Exception("This should be abstract but Microsoft does not allow abstract methods in UserControls!");
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool IsInitialized { get; set; }

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		SuspendLayout();
		// 
		// DetailViewControl
		// 
		AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
		LookAndFeel.UseDefaultLookAndFeel = true;
		Name = "DetailViewControl";
		Size = new System.Drawing.Size(434, 234);
		ResumeLayout(false);
	}
}
