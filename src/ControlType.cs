/// <summary>
/// Two control-source values; Device_Control is 0, so it is the default.
/// </summary>
public enum ControlType
{
    Device_Control,
    Keyboard_Control
}
