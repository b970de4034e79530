/*
 * Hire-worker tutorial step aimed at the first floor as an engineer area. On leaving, it makes
 * every area's worker indicator clickable again.
 */
using System.Linq;


public class HireEngineerTutorialStep : HireWorkerBaseTutorialStep<EngineerWorkArea>
{
    public override TutorialStepIdentifier StepIdentifier => TutorialStepIdentifier.HireEngineer;
    
    protected override EngineerWorkArea WorkArea { get; set; }

    public override void OnStart()
    {
        // The first floor must be an engineer area, or the as-cast leaves WorkArea null for
        // base.OnStart.
        WorkArea = GameContext.Current.Mission.MissionBuilder.Floors.First() as EngineerWorkArea;
        base.OnStart();
    }

    public override void OnLeave()
    {
        base.OnLeave();

        var ui = GameContext.Current.Mission.RocketUI;
        // Undoes the lock that the base SetupUI put on every indicator.
        foreach (var pair in ui.AreaUiDictionary)
        {
            var workArea = pair.Key;
            
            if (workArea.WorkerAvailableIndicator != null)
            {
                workArea.WorkerAvailableIndicator.Interactable = true;
            }
        }
    }
}
