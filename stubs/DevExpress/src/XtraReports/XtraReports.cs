// Stand-in written for this project for DevExpress (DevExpress.XtraReports): gives a report built
// in code the named parts of its layout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports;

/// <summary>
/// Loads a report's embedded layout (the named manifest resource, in the form XtraReport writes)
/// and hands out its parts by name; a part the layout lacks is made new with that name.
/// </summary>
public class ReportInitializer
{
    private readonly XtraReport report;
    private readonly Dictionary<string, object> made = new Dictionary<string, object>();

    public ReportInitializer(XtraReport report, string resourceName)
    {
        this.report = report;
        using var stream = report.GetType().Assembly.GetManifestResourceStream(resourceName);
        if (stream != null) report.LoadLayoutFromXml(stream, false);
    }

    public T GetControl<T>(string name) where T : XRControl, new()
    {
        if (report.Name == name && report is T self) return self;
        var found = report.FindControl<T>(name);
        if (found != null) return found;
        return (T)(made.TryGetValue(name, out var o) ? o : made[name] = new T { Name = name });
    }

    public T GetDataSource<T>(string name) where T : new() => (T)(made.TryGetValue(name, out var o) ? o : made[name] = new T());

    public CalculatedField GetCalculatedField(string name)
    {
        var field = report.CalculatedFields.FirstOrDefault(f => f.Name == name);
        if (field == null)
        {
            field = new CalculatedField { Name = name };
            report.CalculatedFields.Add(field);
        }
        return field;
    }

    public FormattingRule GetFormattingRule(string name)
    {
        var rule = report.FormattingRuleSheet.FirstOrDefault(f => f.Name == name);
        if (rule == null)
        {
            rule = new FormattingRule { Name = name };
            report.FormattingRuleSheet.Add(rule);
        }
        return rule;
    }
}
