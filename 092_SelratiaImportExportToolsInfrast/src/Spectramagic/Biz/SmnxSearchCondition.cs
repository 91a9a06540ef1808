/*
 * Holds one set of search settings: counts, a bank group, an and/or selector, two condition
 * strings with their list item codes and string and number flags, and a result count. Every member
 * is a plain settable value, so nothing here checks that the codes, flags and strings agree.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxSearchCondition
{
    public int TotalSearchConditionCount { get; set; }
    public int BankGroupOfActiveDocument { get; set; }
    public int LogicalConditionAndOrOr { get; set; }
    public string Cond1StringValueForAllCond { get; set; }
    public string Cond2StringValueForAllCond { get; set; }
    public string SearchKeyName { get; set; }
    public string SearchScope { get; set; }
    public string GroupTraits { get; set; }
    public string SearchCond1Data { get; set; }
    public string SearchCond2Data { get; set; }
    public int FirstCondNumber { get; set; }
    public int SecondCondNumber { get; set; }
    public bool ListItemSelectionInCond1ConfirmIsaStringParam { get; set; }
    public bool ListItemSelectionInCond2ConfirmIsaStringParam { get; set; }
    public bool ListItemSelectionInCond1ConfirmIsaNumberParam { get; set; }
    public bool ListItemSelectionInCond2ConfirmIsaNumberParam { get; set; }
    public int NoOfSearchResultCount { get; set; }
    public int SearchCond1ListItemCode { get; set; }
    public int SearchCond2ListItemCode { get; set; }
}
