/// <summary>
/// Sub-states of rocket building, named after their SubObjectiveState classes. Saves hold the
/// number: a finished build, which the fuel state keeps, holds 1.
/// </summary>
public enum RocketBuildObjectiveStateEnum
{
    None = -1,
    NewFloorObjectiveState,
    BuildObjectiveState
}
