// Stand-in written for this project for DevExpress (DevExpress.XtraReports.Parameters): the
// parameters of a report.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.XtraReports.Parameters;

/// <summary>A named value a report is given.</summary>
public class Parameter : Component
{
    public string Name { get; set; }

    public string Description { get; set; }

    public Type Type { get; set; } = typeof(string);

    public object Value { get; set; }

    public bool Visible { get; set; } = true;

    public bool MultiValue { get; set; }
}

/// <summary>The parameters of a report.</summary>
public class ParameterCollection : CollectionBase, System.Collections.Generic.IEnumerable<Parameter> // IEnumerable<Parameter> used by the reporting
{
    public Parameter this[int index] => (Parameter)List[index];

    public Parameter this[string name] => InnerList.Cast<Parameter>().FirstOrDefault(p => p.Name == name);

    public int Add(Parameter parameter) => List.Add(parameter);

    public void AddRange(Parameter[] parameters)
    {
        foreach (var p in parameters) List.Add(p);
    }

    /// <summary>The parameters in the order they were added.</summary>
    public new System.Collections.Generic.IEnumerator<Parameter> GetEnumerator() => InnerList.Cast<Parameter>().GetEnumerator();
}
