/// <summary>
/// Hire-worker tutorial step aimed at the elevator. WorkArea must be set before base.OnStart, which
/// reads it immediately.
/// </summary>
public class HireElevatorTutorialStep : HireWorkerBaseTutorialStep<ElevatorWorkArea>
{
    public override TutorialStepIdentifier StepIdentifier => TutorialStepIdentifier.HireElevator;
    
    protected override ElevatorWorkArea WorkArea { get; set; }

    public override void OnStart()
    {
        WorkArea = GameContext.Current.Mission.MissionBuilder.Elevator;
        base.OnStart();
    }
}
