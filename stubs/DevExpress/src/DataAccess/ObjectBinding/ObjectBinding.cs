// Stand-in written for this project for DevExpress (DevExpress.DataAccess.ObjectBinding): a data
// source that names the type of the objects a report shows.
using System;
using System.ComponentModel;

namespace DevExpress.DataAccess.ObjectBinding;

/// <summary>The objects a report is bound to, by their type or as an instance.</summary>
public class ObjectDataSource : Component
{
    public string Name { get; set; }

    public object DataSource { get; set; }

    public string DataMember { get; set; }
}
