/// <summary>
/// Index into each truck_luggage object's children; None (5) has no luggage object.
/// </summary>
public enum CarryLuggage
{
    Boxes,
    Logs,
    Pipes,
    Barrels,
    Containers,
    None
}
