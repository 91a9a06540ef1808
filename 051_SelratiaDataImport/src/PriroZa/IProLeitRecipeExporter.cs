namespace Selratia.DataImport.PriroZa
{
    /// <summary>
    /// Exports the recipes of a folder to a ProLeit (Velnotec) XML file; implemented by each exporter version.
    /// </summary>
    public interface IProLeitRecipeExporter
    {
        void RecipesOfFolderToVelnotecXml(string folderPathName, string exportFilePathName, int chunkSize = 1, string delimiter = ":");
    }
}
