/*
 * Holds a package collection: its name, an integer priority and the list of shade SKUs it groups,
 * each stored as given.
 */
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonCollection
    {
        public JsonCollection(string name, int priority, List<string> shadeSkus)
        {
            Name = name;
            Priority = priority;
            ShadeSkus = shadeSkus;
        }
        public string Name { get; set; }
        public int Priority { get; set; }
        public List<string> ShadeSkus { get; set; }
    }
}
