namespace Konicaminolta;

/// <summary>Stand-in for the SDK's measuring angle of a stored target (multi-angle instruments).</summary>
public enum MeasAngle
{
    VALUE_MEAS_ANGLE_ALL
}

/// <summary>Stand-in for the SDK's light direction of a stored target.</summary>
public enum LightDirection
{
    NORMAL,
    VALUE_L_DIRECTION_DEFAULT
}

/// <summary>Stand-in for the SDK's warning state of a stored target.</summary>
public enum DataWarning
{
    UNDEF,
    VALUE_DATA_WARNING_DEFAULT
}

/// <summary>Stand-in for the SDK's attribute of stored data (a standard, or none).</summary>
public enum DataAttr
{
    DATA_ATTR_NONE,
    STANDARD
}
