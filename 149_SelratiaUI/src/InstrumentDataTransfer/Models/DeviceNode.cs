/*
 * Represents one node of a device tree with a name, an id, a child list and two flags; Children
 * stays null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Ui.InstrumentDataTransfer.Models;

public class DeviceNode
{
    public string Name { get; set; }

    public List<DeviceNode> Children { get; set; }

    public bool IsRootFolder { get; set; } = false;

    public Guid Oid { get; set; }
    
    public bool IsSelected { get; set; } = false;
}
