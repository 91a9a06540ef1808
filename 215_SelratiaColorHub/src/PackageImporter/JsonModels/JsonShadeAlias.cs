/*
 * Key/name pair for a shade alias; JsonShadeMapper.ToEntity uses the first alias's Name as the
 * shade name.
 */
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonShadeAlias
    {
        public JsonShadeAlias(string key, string name)
        {
            Key = key;
            Name = name;
        }
        public string Key { get; set; }
        public string Name { get; set; }
    }
}
