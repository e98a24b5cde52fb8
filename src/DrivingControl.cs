/// <summary>
/// Two driving layouts; Single_Control is 0, so a new field starts at it.
/// </summary>
public enum DrivingControl
{
    Single_Control,
    Dual_Control
}
