using System;
using System.Collections.Generic;

namespace Konicaminolta;

/// <summary>
/// Stand-in for the SDK's stored target (standard): its data by id and the conditions it was
/// measured under, the groups it belongs to and its name.
/// </summary>
public class TargetDataPack
{
    public Dictionary<DataId, List<double>> data = new Dictionary<DataId, List<double>>();
    public List<int> group_list = new List<int>();
    public string name;
    public DateTime date;
    public MeasCondMode meas_mode;
    public MeasCondScie meas_scie;
    public MeasCondUv meas_uv;
    public MeasArea meas_area;
    public MeasType meas_type;
    public MeasAngle meas_angle;
    public LightDirection l_direction;
    public int warning_level;
    public DataWarning warning;
    public int diagnosis;
    public DataAttr data_attr;
}

/// <summary>
/// Stand-in for the SDK's stored sample: its data by id, the conditions it was measured under and
/// the number of the target it was measured against.
/// </summary>
public class SampleDataPack
{
    public Dictionary<DataId, List<double>> data = new Dictionary<DataId, List<double>>();
    public int relation_target;
    public string name;
    public DateTime date;
    public MeasCondUv meas_uv;
    public MeasArea meas_area;
}
