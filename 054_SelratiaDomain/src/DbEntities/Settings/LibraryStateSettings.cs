/*
 * Saved library view state: an open-folder tree per library type, plus column definitions for the
 * folder, generic search, search and recipe preview grids. Each tree level maps a folder Guid to
 * an OpenFolder whose ChildFolders repeat the same shape. ResetColumns discards every column
 * layout and leaves the folder tree intact.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings;

public class LibraryStateSettings
{
    /// <summary>
    /// The state of the last open folders.
    /// The key is the library type.
    /// </summary>
    [ModelProperty(PropertyAlias = "RoFo")]
    public Dictionary<int, Dictionary<Guid, OpenFolder>> RootFolders { get; set; } = new Dictionary<int, Dictionary<Guid, OpenFolder>>();
        
    /// <summary>
    /// RootFolders is filled by an initializer and returns null if set to null. The grid containers
    /// below instead are created lazily on first read and never read back null.
    /// </summary>
    private Dictionary<int, GridColumnDefinitions> gridFolderDefinitions;
    /// <summary>
    /// The settings that define each grid.
    /// The key is the library type.
    /// </summary>
    [ModelProperty(PropertyAlias = "GrFo")]
    public Dictionary<int, GridColumnDefinitions> GridFolderDefinition
    {
        get => gridFolderDefinitions ??= new Dictionary<int, GridColumnDefinitions>();
        set => gridFolderDefinitions = value;
    }
        
    private Dictionary<int, GridColumnDefinitions> genericSearchGridColumnDefinitions;
    /// <summary>
    /// The settings that define the generic search results grid.
    /// </summary>
    [ModelProperty(PropertyAlias = "SeCD")]
    public Dictionary<int, GridColumnDefinitions> GenericSearchGridColumnDefinitions
    {
        get => genericSearchGridColumnDefinitions ??= new Dictionary<int, GridColumnDefinitions>();
        set => genericSearchGridColumnDefinitions = value;
    }

    private GridColumnDefinitions recipePreviewGridColumnDefinitions;
    [ModelProperty(PropertyAlias = "ReCD")]
    public GridColumnDefinitions RecipePreviewGridColumnDefinitions
    {
        get => recipePreviewGridColumnDefinitions ??= new GridColumnDefinitions();
        set => recipePreviewGridColumnDefinitions = value;
    }

    /// <summary>
    /// Despite its field name, this field backs SearchGridColumnDefinitions, and ResetColumns
    /// refers to it by this name.
    /// </summary>
    private GridColumnDefinitions otherGridDefinitions;
    [ModelProperty(PropertyAlias = "OtGr")]
    public GridColumnDefinitions SearchGridColumnDefinitions
    {
        get
        { 
            return otherGridDefinitions ??= new GridColumnDefinitions();
        }
        set
        {
            otherGridDefinitions = value;
        }
    }

    public void ResetColumns()
    {
        // Writes the fields directly and replaces each with an empty container rather than null,
        // so the getters return empty definitions afterwards. References taken from earlier reads
        // still hold the old layouts.
        gridFolderDefinitions = new Dictionary<int, GridColumnDefinitions>();
        genericSearchGridColumnDefinitions = new Dictionary<int, GridColumnDefinitions>();
        otherGridDefinitions = new GridColumnDefinitions();
        recipePreviewGridColumnDefinitions = new GridColumnDefinitions();
    }
}
