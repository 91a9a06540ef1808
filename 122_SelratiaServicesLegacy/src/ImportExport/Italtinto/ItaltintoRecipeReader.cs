/*
 * Reads dBASE III tables through the Jet OLE DB provider. The directory part of the path becomes
 * the data source, and the file name, minus its extension, becomes the table name.
 * ReadRecipesFromFile skips the first six rows and maps each later row's twenty columns to a
 * recipe. ReadCanSizesFromFile reads only those six rows as can sizes. The two methods share no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.OleDb;

using Selratia.Domain.ImportExport.Italtinto;

namespace Selratia.Services.Legacy.ImportExport.Italtinto;

public class ItaltintoRecipeReader
{
    public ICollection<ItaltintoRecipe> ReadRecipesFromFile(string path)
    {
        // Both slash styles become backslashes so the folder can be rebuilt with a trailing
        // separator; "C:/data/mix.dbf" gives folder "C:\data\" and file "mix.dbf".
        string[] parts = path.Replace('/', '\\').Split('\\');

        string folder = "";
        
        for (int i = 0; i < parts.Length - 1; i++)
        {
            folder += parts[i] + "\\";
        }

        string file = parts[^ 1];

        OleDbConnection oleDb = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + folder + ";Extended Properties=dBASE III;");
        oleDb.Open();
        var command = oleDb.CreateCommand();
        // Only an all-lowercase or all-uppercase ".dbf" is stripped, and "]" is removed so the
        // name cannot close the bracketed identifier in the query.
        string tableName = file.Replace(".dbf", "").Replace(".DBF", "").Replace("]", "");
        command.CommandText = "SELECT * FROM [" + tableName + "]";
        var result = command.ExecuteReader();

        ICollection<ItaltintoRecipe> recipes = new Collection<ItaltintoRecipe>();

        // The first six rows hold the can-size data read by ReadCanSizesFromFile, so they are not
        // recipes.
        int headerRows = 6;

        while (result != null && result.Read())
        {
            if (headerRows > 0)
            {
                headerRows--;
                continue;
            }

            // Columns 16 to 19 are parsed with the current culture; an empty or malformed cell
            // throws and ends the whole read, returning nothing.
            ItaltintoRecipe recipe = new ItaltintoRecipe
            {
                TintName = result[0].ToString(),
                ColorChart = result[1].ToString(),
                Binder = result[2].ToString(),
                ColorantAmount1 = result[3].ToString(),
                ColorantName1 = result[4].ToString(),
                ColorantAmount2 = result[5].ToString(),
                ColorantName2 = result[6].ToString(),
                ColorantAmount3 = result[7].ToString(),
                ColorantName3 = result[8].ToString(),
                ColorantAmount4 = result[9].ToString(),
                ColorantName4 = result[10].ToString(),
                ColorantAmount5 = result[11].ToString(),
                ColorantName5 = result[12].ToString(),
                ColorantAmount6 = result[13].ToString(),
                ColorantName6 = result[14].ToString(),
                MetaInfomration = result[15].ToString(),
                L = double.Parse(result[16].ToString()),
                A = double.Parse(result[17].ToString()),
                B = double.Parse(result[18].ToString()),
                CreationDate = DateTime.Parse(result[19].ToString())
            };

            recipes.Add(recipe);
        }

        oleDb.Close();

        return recipes;
    }
    public ItaltintoCanSize[] ReadCanSizesFromFile(string path)
    {
        string[] parts = path.Replace('/', '\\').Split('\\');

        string folder = "";
        
        for (int i = 0; i < parts.Length - 1; i++)
        {
            folder += parts[i] + "\\";
        }

        string file = parts[^ 1];

        OleDbConnection oleDb = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + folder + ";Extended Properties=dBASE III;");
        oleDb.Open();
        var command = oleDb.CreateCommand();
        string tableName = file.Replace(".dbf", "").Replace(".DBF", "").Replace("]", "");
        command.CommandText = "SELECT TOP 6 * FROM [" + tableName + "]";
        var result = command.ExecuteReader();

        // TOP 6 keeps row within the array's bounds; if the table has fewer than six rows, the
        // trailing entries stay null.
        ItaltintoCanSize[] sizes = new ItaltintoCanSize[6];

        int row = 0;

        while (result != null && result.Read())
        {
            // DefaultCan is true only when column 18 lies strictly between 0 and 2, so 1.0 or 1.5
            // gives true, while 0 or 2 gives false.
            sizes[row] = new ItaltintoCanSize
            {
                Availability = result[0].ToString(),
                MetaInformation = result[15].ToString(),
                Multiplier = double.Parse(result[17].ToString()),
                DefaultCan = Math.Abs(double.Parse(result[18].ToString()) - 1.0d) < 1,
                CreationDate = DateTime.Parse(result[19].ToString())
            };

            row++;
        }

        oleDb.Close();

        return sizes;
    }
}
