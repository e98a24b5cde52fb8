/// <summary>
/// One value, TaskComplete, which is 0, so any field of this type holds it by default.
/// </summary>
public enum TaskType
{
    TaskComplete
}
