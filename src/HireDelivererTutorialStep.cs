/// <summary>
/// Hire-worker tutorial step aimed at the deliverer base. WorkArea is set before base.OnStart,
/// which reads it at once.
/// </summary>
public class HireDelivererTutorialStep : HireWorkerBaseTutorialStep<DelivererWorkArea>
{
    public override TutorialStepIdentifier StepIdentifier => TutorialStepIdentifier.HireDeliverer;
    
    protected override DelivererWorkArea WorkArea { get; set; }

    public override void OnStart()
    {
        WorkArea = GameContext.Current.Mission.MissionBuilder.DelivererBase;
        base.OnStart();
    }
}
