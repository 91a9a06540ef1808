/*
 * Packs the outcome of one job (its id and name, illuminant and observer, warnings, errors, system
 * infos and recipes) into a read-only object and flattens it into string key/value pairs. The two
 * public constructors pick the case: a result with warnings and recipes but no errors, or a
 * failure with errors, no warnings and an empty recipe list. Both go through the private
 * constructor, which sorts warnings and errors by code, so the pair output always lists them in
 * code order.
 */
using System.Text;
using Selratia.DORRORO.Colibri.Domain.Constants;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Domain.Tuples;
using Selratia.Domain.Constants;

namespace Selratia.DORRORO.Colibri.Domain.Objects;

public class ColibriAnswer
{
    /// <summary>
    /// Success case: errors are passed as an empty array.
    /// </summary>
    public ColibriAnswer(string jobId, string jobName, StdIlluminant stdIlluminant, StdObserver stdObserver, IEnumerable<Warning> warnings, IReadOnlyList<SystemInfo> systemInfos, IReadOnlyList<RecipeWithPenaltyAndInfo> recipes) : this(jobId, jobName, warnings, new Error[] {}, systemInfos, recipes, stdIlluminant, stdObserver)
    {
    }
    
    /// <summary>
    /// Failure case: warnings are empty and recipes are an empty list.
    /// </summary>
    public ColibriAnswer(string jobId, string jobName, StdIlluminant stdIlluminant, StdObserver stdObserver, IEnumerable<Error> errors, IReadOnlyList<SystemInfo> systemInfos) : this(jobId, jobName, new Warning[] {}, errors, systemInfos, new List<RecipeWithPenaltyAndInfo>(), stdIlluminant, stdObserver)
    {
    }

    private ColibriAnswer(string jobId, string jobName, IEnumerable<Warning> warnings, IEnumerable<Error> errors, IReadOnlyList<SystemInfo> systemInfos, IReadOnlyList<RecipeWithPenaltyAndInfo> recipes, StdIlluminant stdIlluminant, StdObserver stdObserver)
    {
        JobId = jobId;
        JobName = jobName;
        // Sorting here, ascending by Code, decides which message GetKeyValuePairs reports first.
        Warnings = warnings.OrderBy(i => i.Code).ToList();
        Errors = errors.OrderBy(i => i.Code).ToList();
        SystemInfos = systemInfos;
        Recipes = recipes;
        StdIlluminant = stdIlluminant;
        StdObserver = stdObserver;
    }

    private static string FileType => "ColibriAnswer";
    private StdIlluminant StdIlluminant { get; }
    private StdObserver StdObserver { get; }
    private string JobId { get; }
    private string JobName { get; }
    private IReadOnlyList<Warning> Warnings { get; }
    private IReadOnlyList<Error> Errors { get; }
    private IReadOnlyList<SystemInfo> SystemInfos { get; }
    public IReadOnlyList<RecipeWithPenaltyAndInfo> Recipes { get; }

    public ICollection<KeyValuePair<string, string>> GetKeyValuePairs()
    {
        // The first three pairs always appear, in this order.
        var keyValuePairs = new List<KeyValuePair<string, string>>
        {
            new("FileType", FileType),
            new("JobId", JobId),
            new("JobName", JobName)
        };

        // An error wins over a warning; after sorting, this is the lowest code. Example: errors 7
        // and 3 with warning 1 give "3". With neither, no Message pair is added.
        var message = Errors.FirstOrDefault() as IMessage ?? Warnings.FirstOrDefault();

        if (message != null)
        {
            keyValuePairs.Add(new("Message", message.Code.ToString()));
        }


        // All details go into one multi-line value: warnings first, then errors, then one
        // illuminant/observer line, then one line per system info.
        var content = new StringBuilder();

        foreach (var warning in Warnings)
        {
            content.AppendLine("Warning:" + warning.Code);
        }

        foreach (var error in Errors)
        {
            content.AppendLine("Error:" + error.Code);
        }

        content.AppendLine($"Ill: '{StdIlluminant}' / Obs: '{StdObserver}'");
       
        foreach (var sysInfo in SystemInfos)
        {
            content.AppendLine("SystemInfo:" + sysInfo.TechDetails);
        }

        keyValuePairs.Add(new("SystemInfo", content.ToString()));
        return keyValuePairs;
    }
}
