namespace Obsolete
{
    /// <summary>
    /// Numbering of the main states before 1.2.0, when the new floor and build steps were main
    /// states; read only by the 1.1.0 to 1.2.0 save migration.
    /// </summary>
    [System.Obsolete("Obsolete since 1.2.0. Use ObjectiveStateEnum.")]
    public enum ObjectiveStateEnum
    {
        NewFloorObjectiveState,
        BuildObjectiveState,
        FuelObjectiveState,
        RocketLaunchObjectiveState,
        MissionEndObjectiveState
    }
}
