using System;
using Selratia.Admin;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Xunit;

namespace Enterprise.Tests;

/// <summary>The expert system administration of the colorant set editor, on keys held in memory.</summary>
public class QcAndExpertSystemFormTests
{
    /// <summary>
    /// The expert system dialog lists each key as its key list boxes show it: a key of the second kind
    /// ("Maximum" in the key editor, an upper bound) reads "&lt;=", one of the third kind (the lower bound
    /// on the TiO2 content) reads "&gt;= TiO2", and one of the first kind ("Minimum") reads "&gt;=".
    /// </summary>
    [Fact]
    public void ExpertKeyListShowsAMaximumAsAnUpperBoundAndTheTiO2LimitAsALowerBound()
    {
        var keys = new ExpertSystemAdminDS().ExpertKey;
        ExpertSystemAdminDS.ExpertKeyRow Key(string name, EXPERT_LIMITKIND kind)
        {
            var row = keys.NewExpertKeyRow();
            row.ExpertKey_OID = Guid.NewGuid();
            row.ExpertKey = name;
            row.LimitKind = (int)kind;
            row.DefaultValue = 5;
            row.Memo = "memo";
            keys.AddExpertKeyRow(row);
            return row;
        }

        // Made as the navigator makes the view (App.config "EditExpertSystem"), so opening the dialog is covered too.
        using var form = new EditExpertSystemForm();

        Assert.Equal("Min >= 5".PadRight(14) + " memo", form.expertKeyToString(Key("Min", EXPERT_LIMITKIND.TOLERANCE)));
        Assert.Equal("Max <= 5".PadRight(14) + " memo", form.expertKeyToString(Key("Max", EXPERT_LIMITKIND.GENERALIZED)));
        Assert.Equal("T >= TiO2 5".PadRight(14) + " memo", form.expertKeyToString(Key("T", EXPERT_LIMITKIND.PROHIBITIVE)));
    }
}
