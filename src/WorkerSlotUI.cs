/*
 * One worker slot that shows exactly one of four child views: worker info, the hired worker, a buy
 * offer or a locked notice. SetWorker binds the slot to a work area, a worker and an index, then
 * rebuilds the view. The area's level-up events, the info and back buttons, and a successful
 * purchase rebuild it again. SetSelected tints the current view's frame and is reapplied after
 * each rebuild, and a click on the slot's own button is passed up through OnClick.
 */
using System;
using IdleRocket.UI.WorkersPanel;
using UnityEngine;
using UnityEngine.UI;

public class WorkerSlotUI : MonoBehaviour
{
    private const string EngineerFloorName = "Platform";
    private const string ElevatorFloorName = "Elevator";
    private const string DelivererFloorName = "Deliverer";

    private OccupiedState occupiedState;
    private InfoState infoState;
    private AvailableState availableState;
    private UnavailableState unavailableState;

    private IWorkerState activeState;

    [SerializeField]
    private Color normalFrameColor = new Color32(0x15, 0xD6, 0xFA, 0xFF);
    [SerializeField]
    private Color selectedFrameColor = new Color32(0xFC, 0xC7, 0x05, 0xFF);
    /// <summary>
    /// Both flags survive rebuilds but are cleared when the slot is bound to a different work area.
    /// </summary>
    private bool selected;
    private bool infoOpen;

    private Button button;

    private BaseWorkArea workArea;
    private WorkerInfo workerInfo;
    private string workstation;

    public event Action<WorkerSlotUI> OnClick;

    public int WorkerIndex { get; private set; }
    public bool ContainsWorker { get; private set; }
    public string WorkStation { get { return workstation; } }

    private void Awake()
    {
        occupiedState = GetComponentInChildren<OccupiedState>(true);
        infoState = GetComponentInChildren<InfoState>(true);
        availableState = GetComponentInChildren<AvailableState>(true);
        unavailableState = GetComponentInChildren<UnavailableState>(true);

        button = GetComponent<Button>();

        button.onClick.AddListener(OnClickHandler);
        occupiedState.OnInfoClicked += ShowInfo;
        infoState.OnClickBack += CloseInfo;
        availableState.OnClickBuy += BuyWorker;

        // No work area is bound yet at this point, so this gives the elevator name; SetWorker
        // recomputes it.
        workstation = GetWorkstation();
    }

    private void OnDisable()
    {
        if (workArea != null)
        {
            workArea.OnLevelUpgrade -= OnLevelChange;
        }
    }

    public void SetWorker(BaseWorkArea workArea, WorkerInfo workerInfo, int workerIndex)
    {
        // The old area's handler is removed before the new one is added, so calling SetWorker
        // again on the same area leaves a single subscription.
        if (this.workArea != null)
        {
            this.workArea.OnLevelUpgrade -= OnLevelChange;
        }

        if (this.workArea != workArea)
        {
            infoOpen = false;
            selected = false;
        }

        this.workArea = workArea;

        if (workArea != null)
        {
            workArea.OnLevelUpgrade += OnLevelChange;
        }

        WorkerIndex = workerIndex;
        this.workerInfo = workerInfo;
        ContainsWorker = workerInfo != null;
        workstation = GetWorkstation();

        SetupUI();
    }

    public void SetSelected(bool selected)
    {
        Color color = selected ? selectedFrameColor : normalFrameColor;
        // Uses the view chosen by the last SetupUI, so SetWorker must run first.
        activeState.SetFrameColor(color);

        this.selected = selected;
    }

    private void SetupUI()
    {
        // All four views are hidden first so exactly one is visible afterwards.
        occupiedState.gameObject.SetActive(false);
        infoState.gameObject.SetActive(false);
        availableState.gameObject.SetActive(false);
        unavailableState.gameObject.SetActive(false);

        // Precedence: open info, then a hired worker, then an unlocked empty slot, then a locked
        // one.
        if (infoOpen)
        {
            occupiedState.gameObject.SetActive(false);
            infoState.Setup(workerInfo);
            activeState = infoState;
            infoState.gameObject.SetActive(true);
        }
        else if (ContainsWorker)
        {
            occupiedState.gameObject.SetActive(true);
            occupiedState.Setup(workerInfo);
            activeState = occupiedState;
            button.interactable = true;
        }
        else
        {
            int unlockLevel = workArea.WorkAreaBalance.WorkerCountIncreaseLevels[WorkerIndex];
            // For example, with unlock levels [1, 5, 10], index 1 at level 4 shows the locked view
            // with "Level 5". Reaching level 5 raises OnLevelUpgrade, and the next rebuild offers
            // the buy view.
            if (workArea.Level >= unlockLevel)
            {
                button.interactable = true;
                availableState.Setup(workArea);
                activeState = availableState;
                availableState.gameObject.SetActive(true);
            }
            else
            {
                button.interactable = false;
                unavailableState.Setup(workArea, WorkerIndex);
                activeState = unavailableState;
                unavailableState.gameObject.SetActive(true);
            }
        }

        SetSelected(selected);
    }

    private void OnLevelChange(int level)
    {
        SetupUI();
    }

    private void OnClickHandler()
    {
        if (OnClick == null)
            return;

        OnClick(this);
    }

    private void ShowInfo()
    {
        infoOpen = true;
        SetupUI();
    }

    private void CloseInfo()
    {
        infoOpen = false;
        SetupUI();
    }

    private void BuyWorker()
    {
        Lormero.Number price = GameBalance.GetWorkerHireCost(GameContext.Current.GameInfo);

        // Money is taken first; nothing happens if the player cannot afford it.
        if (!GameContext.Current.GameInfo.MoneyManager.Spend(price))
            return;

        WorkerInfo newWorker = BalanceDatabase.Instance.GenerateRandomWorker(workstation);
        WorkerInfo previouslyHired;
        // If the area rejects the new worker, the price is refunded and the slot stays as it was.
        if (!workArea.TryChangeWorker(newWorker, WorkerIndex, out previouslyHired))
        {
            GameContext.Current.GameInfo.MoneyManager.Earn(price);
            Debug.LogError("Failed to change worker");
            return;
        }

        //Play worker hire SFX
        ApplicationSession.Instance.AudioManager.SoundEffectsManager.UpgradeButton();

        // Rebinds to the same area, so infoOpen and selected are kept.
        SetWorker(workArea, newWorker, WorkerIndex);
    }

    private string GetWorkstation()
    {
        // The name depends on the bound area's type; any other type, or no area, maps to the
        // elevator.
        if (workArea is EngineerWorkArea)
        {
            return EngineerFloorName;
        }

        if (workArea is DelivererWorkArea)
        {
            return DelivererFloorName;
        }

        return ElevatorFloorName;
    }
}
