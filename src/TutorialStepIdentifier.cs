/// <summary>
/// Tutorial steps, each numbered by its index in TutorialManager's steps, which HideInTutorial
/// compares with the saved step.
/// </summary>
public enum TutorialStepIdentifier
{
    HireDeliverer,
    HireElevator,
    HireEngineer,
    UpgradeEngineerFloor,
    ResourceGoal,
    UnlockNewFloor,
    RefuelGoal,
    LaunchRocket
}
