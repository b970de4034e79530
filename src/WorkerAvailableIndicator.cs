/*
 * Clickable indicator that, while Interactable, raises OnClick and then triggers the upgrade on
 * the rocket UI entry registered for the parent work area, if the mission has one.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class WorkerAvailableIndicator : MonoBehaviour, IPointerClickHandler
{
    public bool Interactable { get; set; } = true;

    public event Action OnClick;
    
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (!Interactable)
        {
            return;
        }
        OnClick?.Invoke();
            
        if (GameContext.Current.Mission.RocketUI.AreaUiDictionary.TryGetValue(GetComponentInParent<BaseWorkArea>(), out var uiManager))
        {
            uiManager.ClickUpgrade();
        }
    }
}
