/*
 * Holds the arguments passed when one task starts another, as plain get/set properties. These
 * include a data object, the parent State and controller, two parent keys, wizard and editor
 * modes, a display name, two messages, a command, a claims principal, arbitrary user data and an
 * MDI parent form. Only the constructor sets defaults; the container adds no checks or behaviour
 * of its own, so any property a caller never sets keeps that default.
 */
using System.Diagnostics;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Domain.Constants;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Framework;

/// <summary>
/// Container for any kind of navigation arguments.
/// </summary>
public class TaskArgumentContainer
{
    #region Fields

    private object dataObject;
    private State parentState;
    private string objectKey;
    private string objectKey2;
    private RECIPE_WIZARD_MODE recipeWizardMode;
    private COLORANTSET_EDITOR_MODE colorantSetEditorMode;
    private string displayName;
    private ClaimsPrincipal principal = null;
    private string message;
    private string message2;
    private AbstractCommand command;
    private ControllerBase parentController;
    private object userData;
    private Form mdiParent;

    #endregion
    #region Constructor

    /// <summary>
    /// Creates an empty container.
    /// </summary>
    public TaskArgumentContainer()
    {
        // All references start as null and both modes start at their DEFAULT value; displayName
        // and userData are not assigned here, so they keep the field default of null.
        this.dataObject = null;
        this.parentState = null;
        this.objectKey = null;
        this.objectKey2 = null;
        this.recipeWizardMode = RECIPE_WIZARD_MODE.DEFAULT;
        this.colorantSetEditorMode = COLORANTSET_EDITOR_MODE.DEFAULT;
        this.principal = null;
        this.message = null;
        this.message2 = null;
        this.command = null;
        this.parentController = null;
        this.mdiParent = null;
    }
    #endregion

    #region Properties
    public Form MdiParent
    {
        // DebuggerStepThrough makes the debugger step over these trivial accessors instead of into
        // them; it has no effect on behaviour at run time.
        [DebuggerStepThrough]
        get
        {
            return this.mdiParent;
        }
        [DebuggerStepThrough]
        set
        {
            this.mdiParent = value;
        }
    }

    public string DisplayName
    {
        [DebuggerStepThrough]
        get
        {
            return this.displayName;
        }
        [DebuggerStepThrough]
        set
        {
            this.displayName = value;
        }
    }

    public string Message
    {
        [DebuggerStepThrough]
        get
        {
            return this.message;
        }
        [DebuggerStepThrough]
        set
        {
            this.message = value;
        }
    }

    public string Message2
    {
        [DebuggerStepThrough]
        get
        {
            return this.message2;
        }
        [DebuggerStepThrough]
        set
        {
            this.message2 = value;
        }
    }

    /// <summary>
    /// Reads as RECIPE_WIZARD_MODE.DEFAULT unless the caller sets another mode.
    /// </summary>
    public RECIPE_WIZARD_MODE RecipeWizardMode
    {
        [DebuggerStepThrough]
        get
        {
            return this.recipeWizardMode;
        }
        [DebuggerStepThrough]
        set
        {
            this.recipeWizardMode = value;
        }
    }

    /// <summary>
    /// Reads as COLORANTSET_EDITOR_MODE.DEFAULT unless set.
    /// </summary>
    public COLORANTSET_EDITOR_MODE ColorantSetEditorMode
    {
        [DebuggerStepThrough]
        get
        {
            return this.colorantSetEditorMode;
        }
        [DebuggerStepThrough]
        set
        {
            this.colorantSetEditorMode = value;
        }
    }

    /// <summary>
    /// Typed as object, so the receiving code has to cast it to whatever type it expects.
    /// </summary>
    public object DataObject
    {
        [DebuggerStepThrough]
        get
        {
            return this.dataObject;
        }
        [DebuggerStepThrough]
        set
        {
            this.dataObject = value;
        }
    }

    public State ParentState
    {
        [DebuggerStepThrough]
        get
        {
            return this.parentState;
        }
        [DebuggerStepThrough]
        set
        {
            this.parentState = value;
        }
    }

    /// <summary>
    /// Stored in the field objectKey; the property name and the field name differ.
    /// </summary>
    public string ParentObjectKey
    {
        [DebuggerStepThrough]
        get
        {
            return this.objectKey;
        }
        [DebuggerStepThrough]
        set
        {
            this.objectKey = value;
        }
    }

    /// <summary>
    /// Backed by objectKey2, a second key alongside ParentObjectKey.
    /// </summary>
    public string ParentObjectKey2
    {
        [DebuggerStepThrough]
        get
        {
            return this.objectKey2;
        }
        [DebuggerStepThrough]
        set
        {
            this.objectKey2 = value;
        }
    }
    /// <summary>
    /// Backed by the field principal, null by default.
    /// </summary>
    public ClaimsPrincipal ActualPrincipal
    {
        [DebuggerStepThrough]
        get
        {
            return this.principal;
        }
        [DebuggerStepThrough]
        set
        {
            this.principal = value;
        }
    }

    public object UserData
    {
        [DebuggerStepThrough]
        get
        {
            return this.userData;
        }
        [DebuggerStepThrough]
        set
        {
            this.userData = value;
        }
    }

    /// <summary>
    /// Holds a reference to an AbstractCommand.
    /// </summary>
    public AbstractCommand Command
    {
        [DebuggerStepThrough]
        get
        {
            return this.command;
        }
        [DebuggerStepThrough]
        set
        {
            this.command = value;
        }
    }

    /// <summary>
    /// Holds the controller of the task that supplied these arguments, null until set.
    /// </summary>
    public ControllerBase ParentController
    {
        [DebuggerStepThrough]
        get
        {
            return this.parentController;
        }
        [DebuggerStepThrough]
        set
        {
            this.parentController = value;
        }
    }

    #endregion
}
