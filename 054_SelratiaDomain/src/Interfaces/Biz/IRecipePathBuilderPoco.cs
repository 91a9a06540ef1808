/*
 * Exposes tag strings for standard, standard folder, template, template folder, colorant set,
 * binder and date. It also asynchronously turns a naming string, plus a standard, recipe, user and
 * user group, into a recipe path and name.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Text;

namespace Selratia.Domain.Interfaces.Biz;

public interface IRecipePathBuilderPoco
{
    string GetStandardTag();
    string GetStandardFolderTag();
    string GetTemplateTag();
    string GetTemplateFolderTag();
    string GetColorantSetTag();
    string GetBinderTag();
    string GetDateTag();

    Task<string> GetRecipePathAndNameAsync(string naming,
        Standard standardSample,
        Result recipe,
        string userName,
        string userGroupName,
        CancellationToken cancellationToken);

    StringBuilder ReplaceIfLess(StringBuilder name, int startIndex, Sample sampleRow);
}
