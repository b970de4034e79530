/*
 * Turns the floating upgrade button over a work area into a press-and-hold control. A short tap
 * asks the parent WorkAreaUI to upgrade, while holding upgrades one level at a time at a rising
 * rate. On every money change it also shows an indicator when the area is below max level and its
 * upgrade cost can be spent. Setup subscribes to money changes only for areas that are not under
 * construction, so for those areas the indicator is left as it is.
 */
using System.Collections;
using Lormero;
using Lormero.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.Tweens;
using Lormero.Formatters;

[RequireComponent(typeof(UI3DElement))]
public class UpgradeWorkAreaUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public bool RepeatUpgradeEnabled
    {
        get 
        { 
            return repeatUpgradeEnabled;
        }
        set 
        {
            // Repeat upgrades stay off inside an UnderConstructionWorkAreaUI, whatever value is
            // assigned.
            repeatUpgradeEnabled = value && !(workAreaUI is UnderConstructionWorkAreaUI);
        }
    }

    [SerializeField]
    private GameObject upgradeAvalailableIndicator;

    [SerializeField]
    private float textHeightOffset = 90;
    [SerializeField]
    private RectTransform levelText;

    private UI3DElement worldPivot;
    private BaseWorkArea workArea;
    private WorkAreaUI workAreaUI;

    private bool repeatingTriggered;
    private bool keepRunning;
    private bool repeatUpgradeEnabled;
    private Coroutine upgradeRoutine;
    private Vector2 textDefaultPosition;
    private Vector2 textTouchPosition;

    public BaseWorkArea WorkArea
    {
        get
        {
            return workArea;
        }
    }

    private void Awake()
    {
        this.worldPivot = this.GetComponent<UI3DElement>();
        this.workAreaUI = this.GetComponentInParent<WorkAreaUI>();
        if(levelText != null)
        {
            textDefaultPosition = levelText.anchoredPosition;
            // The raised position is the default position moved up by textHeightOffset: (0,20)
            // with 90 becomes (0,110).
            textTouchPosition = textDefaultPosition + Vector2.up * textHeightOffset;
        }
        RepeatUpgradeEnabled = true;
    }

    public void Setup(Transform pivot, BaseWorkArea workArea)
    {
        if(worldPivot != null)
            worldPivot.SetPivot(pivot);
        if(!(workArea is UnderConstructionWorkArea))
        {
            this.workArea = workArea;
            GameContext.Current.GameInfo.MoneyManager.MoneyChanged += OnMoneyChange;
        }
    }

    private void OnMoneyChange(Number current)
    {
        if(upgradeAvalailableIndicator == null)
        {
            // Without an indicator, the whole object destroys itself on the first money change.
            Destroy(this.gameObject);
            return;
        }

        upgradeAvalailableIndicator.SetActive(workArea.Level < workArea.WorkAreaBalance.MaxLevel && GameContext.Current.GameInfo.MoneyManager.CanSpend(workArea.UpgradeCost));
    }

    private void OnDestroy()
    {
        worldPivot.RemovePivot();
        if (GameContext.Current?.GameInfo.MoneyManager != null)
        {
            GameContext.Current.GameInfo.MoneyManager.MoneyChanged -= OnMoneyChange;
        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        // The upgradeRoutine check stops a second press from starting a second loop while one is
        // running.
        if(RepeatUpgradeEnabled && upgradeRoutine == null)
        {
            upgradeRoutine = StartCoroutine(UpgradeRoutine());
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        HandleInteractionEnd();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A release counts as a tap only if the hold loop never fired and the left mouse button
        // was released this frame.
        if(!repeatingTriggered && Input.GetMouseButtonUp(0))
        {
            workAreaUI.ClickUpgrade();
        }
        HandleInteractionEnd();
    }

    private void HandleInteractionEnd()
    {
        // Clearing keepRunning lets the coroutine leave its loop on its next frame and clear
        // upgradeRoutine; exiting the button ends a hold the same way.
        keepRunning = false;
        repeatingTriggered = false;
        if(levelText != null)
        {
            levelText.anchoredPosition = textDefaultPosition;
        }
    }

    private IEnumerator UpgradeRoutine(){

        keepRunning = true;
        float upgradeInterval = 0.5f;
        float pressTime = 0;

        while(keepRunning) {
            pressTime += Time.deltaTime;
            if (pressTime > upgradeInterval)
            {
                if(levelText != null)
                {
                    levelText.anchoredPosition = textTouchPosition;
                }
                repeatingTriggered = true;

                // The interval shrinks from 0.5 to 0.2 to 0.08 seconds, then stays at 0.08 because
                // it is no longer above 0.1: the first repeat comes after half a second, then they
                // speed up.
                if(upgradeInterval > 0.1f)
                {
                    upgradeInterval *= 0.4f;
                }
                pressTime = 0;

                // The short sound plays only when UpgradeFloor reports success.
                if (workAreaUI.WorkArea.UpgradeFloor(1))
                    ApplicationSession.Instance.AudioManager.SoundEffectsManager.UpgradeButtonShort();
            }
            yield return null;
        }
        // Reset after the loop ends, so the next press can start a new routine.
        upgradeRoutine = null;
    }
}
