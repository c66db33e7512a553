/// Value Type (Ignore this script, wasn't implemented similar to other scripts that say Object Type
public enum CrossSceneObjectType
{
    /// <summary>
    /// ButterFly is 0, the default when no object type is set.
    /// </summary>
    ButterFly,
    Dog,
    Tractor,
    Car,
    Bus
}
