/*
 * Adds a text line to the base goal display: a buy prompt once current reaches max, otherwise
 * current and max shown as "a/b".
 */
using UnityEngine;
using UnityEngine.UI;

public class TechGoalUI : GoalUI
{
    [SerializeField] private Text text;
    private const string BuyPayloadText = "Buy Payload!";

    public override void UpdateGoal(Lormero.Number current, Lormero.Number max)
    {
        base.UpdateGoal(current, max);

        text.text = current >= max
            ? BuyPayloadText
            : string.Format("{0}/{1}", current.ToNiceString(true), max.ToNiceString(true));
    }
}
