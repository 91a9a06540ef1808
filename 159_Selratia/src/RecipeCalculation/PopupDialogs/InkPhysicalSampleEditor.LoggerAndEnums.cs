/*
 * Adds a static logger and two nested enumerations to the editor form: the logger is resolved once
 * from the service locator, one enumeration is public and the other is private.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using C5;
using Selratia.Controls.UI;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Extensions;
using Selratia.Domain.WinForms.Windows;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Windows;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.ApplicationBlocks.UIProcess;
using Action = System.Action;
using ArgumentException = System.ArgumentException;
using BarButtonItem = DevExpress.XtraBars.BarButtonItem;
using BarItem = DevExpress.XtraBars.BarItem;
using InvalidOperationException = System.InvalidOperationException;
using PointF = System.Drawing.PointF;

#pragma warning disable CS0436 // Type conflicts with imported type


namespace Selratia.RecipeCalculation.PopupDialogs;

public partial class InkPhysicalSampleEditor : RootForm2
{
    /// <summary>
    /// Set once when the class is first initialized; the null-conditional leaves Log null if no
    /// object factory exists at that moment.
    /// </summary>
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>( );
    /// <summary>
    /// Public, so code outside the form can name these values.
    /// </summary>
    public enum InputType
    {
        Ingredients,
        Total,
    }
    
    /// <summary>
    /// NONE is pinned to 0, the enum's default value, so an unassigned field reads as NONE; the
    /// rest follow as 1, 2 and 3.
    /// </summary>
    private enum BUTTONS
    {
        NONE = 0,
        CALC_THICKNESS, 
        PREDICT, 
        MATCH
    }
}
