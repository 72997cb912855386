namespace CraftyVoxelEngine
{
    /// <summary>
    /// Columns of AccessLocalizations: whose rights apply where a player builds or digs.
    /// </summary>
    public enum VoxelAccesType
    {
        Free,
        Island,
        WholeIsland
    }

    /// <summary>
    /// Rows of AccessLocalizations; Undefined means no refusal to report.
    /// </summary>
    public enum VoxelAccessViolationType
    {
        BuildForbidden,
        BlockIndestructable,
        BuildForbiddenByHeight,
        DigForbidden,
        Undefined
    }

    /// <summary>
    /// Names of the localized refusal messages, shown as "Message_" + name.
    /// </summary>
    public enum VoxelAccessLocalizations
    {
        Undefined,
        BuildForbidden,
        BuildForbidden_Private,
        BuildForbidden_WholeIsland,
        BuildForbidden_Height,
        BlockIndestructable,
        DigForbidden,
        DigForbidden_Private,
        DigForbidden_WholeIsland
    }

    public enum AccessViolations
    {
        Undefined,
        ForbiddenRegion,
        OutOfHeight
    }

    public enum RegionType
    {
        Free,
        Island
    }
}
