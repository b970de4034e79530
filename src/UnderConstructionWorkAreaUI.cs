/*
 * Drives the panel for a work area that is still under construction, offering one unlock paid in
 * money and one paid in hard currency. Awake caches both managers and wires the two buttons. Setup
 * then moves the panel above the rocket payload, subscribes to both balance changes, and fills in
 * the prices. Each balance change rechecks whether its button's cost can be spent. OnDestroy
 * detaches what Setup attached. The handlers cast WorkArea to UnderConstructionWorkArea, so Setup
 * must receive that type.
 */
using System;
using Lormero;
using Lormero.Formatters;
using Lormero.UI;
using UnityEngine;
using UnityEngine.UI;

public class UnderConstructionWorkAreaUI : WorkAreaUI
{
    public event Action OnHardCurrencyUpgrade;

    [SerializeField]
    private Text payloadText;

    [SerializeField]
    private Text priceText;

    [SerializeField]
    private Text hardCurrencyText;

    [SerializeField]
    private ButtonBehaviourUI unlockButton;

    [SerializeField]
    private ButtonBehaviourUI hardCurrencyUnlockButton;

    private MoneyManager moneyManager;
    private HardCurrencyManager hardCurrencyManager;
    private UI3DElement worldPivot;

    protected override void Awake()
    {
        base.Awake();

        worldPivot = GetComponent<UI3DElement>();
        moneyManager = GameContext.Current.GameInfo.MoneyManager;
        hardCurrencyManager = ApplicationSession.Instance.User.HardCurrencyManager;

        unlockButton.onClick.AddListener(ClickUpgrade);
        hardCurrencyUnlockButton.onClick.AddListener(ClickHardCurrencyUpgrade);
        payloadText.text = MissionDatabase.Instance.Missions.GetMission(GameContext.Current.GameInfo.CurrentMission).MissionShort;
    }

    public override void Setup(BaseWorkArea workArea)
    {
        WorkArea = workArea;
        RocketPart payload = GameContext.Current.Mission.MissionBuilder.Rocket.Payload;
        Bounds payloadBounds = payload.ActivePart.GetComponentInChildren<Renderer>().bounds;
        // Keeps the pivot's x and z but lifts its y to the top of the payload's render bounds, so
        // the panel sits on top of the payload model.
        Vector3 topOfUpgradePayload = new Vector3(WorkArea.UiPivotAreaUpgrade.position.x, payloadBounds.max.y, WorkArea.UiPivotAreaUpgrade.position.z);
        WorkArea.UiPivotAreaUpgrade.transform.position = topOfUpgradePayload;
        worldPivot.SetPivot(WorkArea.UiPivotAreaUpgrade);
        moneyManager.MoneyChanged += OnMoneyChange;
        hardCurrencyManager.OnChange += OnHardCurrencyChange;
        
        priceText.text = WorkArea.UpgradeCost.ToNiceString(true);
        hardCurrencyText.text = NumberFormats.ToSpacedThousandString((WorkArea as UnderConstructionWorkArea).HardCurrencyCost);
        // Runs both handlers once by hand so the buttons start with the right interactable state;
        // the values passed are ignored.
        OnMoneyChange(Number.Zero);
        OnHardCurrencyChange(0);
    }

    public void ClickHardCurrencyUpgrade()
    {
        var cost = (WorkArea as UnderConstructionWorkArea).HardCurrencyCost;
        // The event's subscribers at click time are handed to the confirmation dialog, which
        // decides whether to invoke them.
        GameContext.Current.Mission.RocketUI.HardCurrencyConfirmationUI.ShowConfirmation("Buy payload?", cost, OnHardCurrencyUpgrade);
    }

    public override void SetUpgradeFloorButtonActive(bool active)
    {
        gameObject.SetActive(active);
    }

    private void OnMoneyChange(Number current)
    {
        unlockButton.interactable = moneyManager.CanSpend(WorkArea.UpgradeCost);
    }

    private void OnHardCurrencyChange(int hcDelta)
    {
        hardCurrencyUnlockButton.interactable = hardCurrencyManager.CanSpend((WorkArea as UnderConstructionWorkArea).HardCurrencyCost);
    }

    private void OnDestroy()
    {
        worldPivot.RemovePivot();
        moneyManager.MoneyChanged -= OnMoneyChange;
        hardCurrencyManager.OnChange -= OnHardCurrencyChange;
    }
}
