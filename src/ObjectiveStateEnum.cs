/// <summary>
/// Main mission states in the order a mission runs them; the code compares them with &lt; and &gt;=.
/// Each value but None is the name of its MainObjectiveState class, and saves hold the number, so
/// RocketBuildObjectiveState stays 0 (a 1.4.0 save in the fuel state holds 1).
/// </summary>
public enum ObjectiveStateEnum
{
    None = -1,
    RocketBuildObjectiveState,
    FuelObjectiveState,
    RocketLaunchObjectiveState,
    MissionEndObjectiveState
}
