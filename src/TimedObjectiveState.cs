/*
 * Drives a main objective from a coroutine that adds UpdateInterval to progress every second until
 * counting stops; TimeLeft is goal minus current, e.g. 30 minus 12 gives 18.
 */
using Lormero;
using System.Collections;
using UnityEngine;

public abstract class TimedObjectiveState : MainObjectiveState
{
    protected const float UpdateInterval = 1f;

    protected bool isCountingTime;
    protected Coroutine timerCoroutine;

    public TimedObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder) : base(game, UI, missionBuilder) { }

    public double TimeLeft => (CurrentObjective.goal - CurrentObjective.current).ToDouble();

    public override void CompleteProgress()
    {
        // The timer is stopped after completion, whose cleared pursuingGoal flag already makes any
        // further tick a no-op.
        base.CompleteProgress();

        StopTimer();
    }

    protected IEnumerator StartTimer()
    {
        isCountingTime = true;
        // Publishes the starting progress before the first wait.
        UpdateProgress(Number.Zero);
        var wait = new WaitForSeconds(UpdateInterval);

        while (isCountingTime)
        {
            yield return wait;
            UpdateProgress(new Number(UpdateInterval));
        }
    }

    public void StopTimer()
    {
        isCountingTime = false;

        if (timerCoroutine != null)
        {
            CoroutineRunner.StopCoroutine(timerCoroutine);
        }
    }
}
