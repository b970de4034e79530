using Lormero;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DropItemTests
{
    [Fact]
    public void ATappedDropUnderTheIncomeAdBoostPaysThePrizeItShows()
    {
        // A new game, every slot filled.
        Session.NewGame();
        SROptions.Current.FillWorkers();
        var money = GameContext.Current.GameInfo.MoneyManager;
        GameContext.Current.GameInfo.AdBoost.TriggerAdMultiplier(null);
        var drop = Object.FindObjectOfType<DropItem>();
        var before = money.Current;

        // The first trip always drops.
        drop.CreateItem(Vector3.zero, new Number(100), 1);
        ((IPointerDownHandler)drop).OnPointerDown(new PointerEventData(null));

        Assert.Equal((money.Current - before).ToNiceString(true) + " (2x)", drop.GetComponentInChildren<TextMeshPro>(true).text);
    }
}
