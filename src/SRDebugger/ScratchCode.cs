/*
 * Sets up the SRDebugger services and defines a set of debug options for the game. SRDebuggerInit
 * calls SRDebug.Init in Awake when settings enable it, and then destroys its own game object in
 * Start. Init creates a console service if none is registered and then fetches the debug service.
 * SROptions is one shared instance whose public properties and methods change game state through
 * ApplicationSession, GameContext and Unity statics, tagged with the Category, Sort and
 * NumberRange attributes declared inside it. ActionControl is a button that invokes a stored
 * MethodReference and logs any exception the call throws.
 */
using System;
using System.ComponentModel;
using Lormero;
using UnityEngine;

public static class SRDebug
{
    public const string Version = "1.7.1";

    /// <summary>
    ///     The SRDebugger instance.
    /// </summary>
    public static SRDebugger.Services.IDebugService Instance { get { return SRF.Service.SRServiceManager.GetService<SRDebugger.Services.IDebugService>(); } }

    /// <summary>
    ///     Initialize SRDebugger. Having a debugger component in the scene will call this automatically.
    /// </summary>
    public static void Init()
    {
        // The check skips creation when a console service is already registered, so calling Init
        // twice does not build a second one; the constructed object is not kept here.
        if (!SRF.Service.SRServiceManager.HasService<SRDebugger.Services.IConsoleService>())
        {
            new SRDebugger.Services.Implementation.StandardConsoleService();
        }

        // Grab the debug service
        SRF.Service.SRServiceManager.GetService<SRDebugger.Services.IDebugService>();
    }
}

namespace SRDebugger
{
    using Services.Implementation;

    /// <summary>
    /// Component responsible for initializing SRDebugger. Put this on a game object in your startup scene and you're done.
    /// </summary>
    [AddComponentMenu("SRDebugger Init")]
    public class SRDebuggerInit : SRF.SRMonoBehaviourEx
    {
        protected override void Awake()
        {
            base.Awake();

            // When the debugger is disabled, Init is skipped, but Start still destroys the object.
            if (!Settings.Instance.IsEnabled)
            {
                return;
            }

            SRDebug.Init();
        }

        protected override void Start()
        {
            base.Start();

            // Start runs after this object's Awake, so the object is removed whether or not Init
            // ran.
            Destroy(CachedGameObject);
        }
    }
}

public class SROptions
{
    /// <summary>
    /// Created once when the type is first used and handed out by Current.
    /// </summary>
    private static readonly SROptions _current = new SROptions();

    /// <summary>
    /// Set to true by ClearPlayerPrefs after the prefs are deleted and before Application.Quit.
    /// </summary>
    public bool DeletingPlayerPrefs;

    public static SROptions Current { get { return _current; } }

    public event SROptionsPropertyChanged PropertyChanged;

    /// <summary>
    /// In the shown code only the HardCurrency setter raises this; with no handler attached it does
    /// nothing.
    /// </summary>
    public void OnPropertyChanged(string propertyName)
    {
        if (this.PropertyChanged != null)
        {
            this.PropertyChanged(this, propertyName);
        }
    }

    [Category("Utilities")]
    public void ClearPlayerPrefs()
    {
        Debug.Log("Clearing PlayerPrefs");
        PlayerPrefs.DeleteAll();
        this.DeletingPlayerPrefs = true;
        Application.Quit();
    }

    /// <summary>
    /// NumberRange only stores 1 and 100 as metadata; the setter itself writes any value straight
    /// into Time.timeScale.
    /// </summary>
    [Category("Gameplay")]
    [NumberRange(1, 100)]
    public float TimeScale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }

    [Category("Gameplay")]
    public int HardCurrency
    {
        get { return ApplicationSession.Instance.User.HardCurrencyManager.Current; }
        set
        {
            // Turns an absolute target into a delta: with 50 held, setting 80 earns 30 and setting
            // 20 spends 30; setting 50 earns 0.
            if (value >= this.HardCurrency)
            {
                ApplicationSession.Instance.User.HardCurrencyManager.Earn(value - this.HardCurrency, HardCurrencyEarnSource.Other);
            }
            else
            {
                ApplicationSession.Instance.User.HardCurrencyManager.Spend(this.HardCurrency - value);
            }

            this.OnPropertyChanged("HardCurrency");
        }
    }

    [Category("Gameplay")]
    public int LevelUpEverything
    {
        // Always reads 0; each write passes the written value to UpgradeFloor on every built
        // floor, the deliverer base and the elevator.
        get { return 0; }

        set
        {
            foreach (BaseWorkArea workArea in GameContext.Current.Mission.MissionBuilder.Floors)
            {
                // Floors still under construction are skipped here and in FillWorkers and
                // TriggerAllBoosts.
                if (workArea is UnderConstructionWorkArea)
                {
                    continue;
                }

                workArea.UpgradeFloor(value);
            }

            GameContext.Current.Mission.MissionBuilder.DelivererBase.UpgradeFloor(value);
            GameContext.Current.Mission.MissionBuilder.Elevator.UpgradeFloor(value);
        }
    }

    [Category("Gameplay")]
    [Sort(0)]
    public int GetMoneyPower { get; set; }

    [Category("Gameplay")]
    [Sort(1)]
    public void GetMoney()
    {
        MoneyManager moneyManager = GameContext.Current.GameInfo.MoneyManager;
        // The amount uses the absolute power, so powers 3 and -3 build the same Number; the sign
        // only chooses earning or spending.
        Number moneyFromSettings = new Number(1, Mathf.Abs(this.GetMoneyPower));
        if (this.GetMoneyPower >= 0)
        {
            moneyManager.Earn(moneyFromSettings);
        }
        else if (moneyManager.CanSpend(moneyFromSettings))
        {
            moneyManager.Spend(moneyFromSettings);
        }
        else
        {
            moneyManager.Spend(moneyManager.Current);
        }
    }

    [Category("Gameplay")]
    public void SkipCurrentObjective()
    {
        // Reaches a private field of MissionManager, then a private field of ObjectiveManager,
        // then invokes the public CompleteProgress. If a field is renamed, GetField returns null
        // and the next call throws. When this runs from an ActionControl, that exception is
        // logged.
        ObjectiveManager objectiveManager = (ObjectiveManager) typeof(MissionManager).GetField("objectiveManager",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GameContext.Current.Mission);
        MainObjectiveState missionObjectiveState =
            (MainObjectiveState) typeof(ObjectiveManager).GetField
                ("currentObjectiveState", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(objectiveManager);

        typeof(MainObjectiveState).GetMethod("CompleteProgress",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Invoke(missionObjectiveState, null);
    }

    [Category("Gameplay")]
    [Sort(2)]
    public int MissionsToSkip { get; set; }

    [Category("Gameplay")]
    [Sort(3)]
    public void SkipMissions()
    {
        // Calls EndMission MissionsToSkip times; zero or a negative count does nothing.
        for (int i = 0; i < this.MissionsToSkip; i ++ )
        {
            GameContext.Current.Mission.EndMission();
        }
    }

    [Category("Gameplay")]
    public void SkipTutorial()
    {
        GameContext.Current.Tutorial.SkipAll();
    }

    [Category("Gameplay")]
    public void FillWorkers()
    {
        WorkerInfo worker;
        WorkerInfo movedWorker;

        foreach (BaseWorkArea workArea in GameContext.Current.Mission.MissionBuilder.Floors)
        {
            if (workArea is UnderConstructionWorkArea)
            {
                continue;
            }

            // Keeps generating random workers and inserting them at index WorkerCount, the end of
            // the list; the loop stops only once WorkerSlotAvailable turns false.
            while (workArea.WorkerSlotAvailable)
            {
                worker = BalanceDatabase.Instance.GenerateRandomWorker("Platform");
                workArea.TryChangeWorker(worker, workArea.WorkerCount, out movedWorker);
            }
        }

        DelivererWorkArea delivererWorkArea = GameContext.Current.Mission.MissionBuilder.DelivererBase;

        while (delivererWorkArea.WorkerSlotAvailable)
        {
            worker = BalanceDatabase.Instance.GenerateRandomWorker("Deliverer");
            delivererWorkArea.TryChangeWorker(worker, delivererWorkArea.WorkerCount, out movedWorker);
        }

        // The elevator gets a single worker at index 0 rather than being filled in a loop; any
        // worker moved out is returned in movedWorker.
        worker = BalanceDatabase.Instance.GenerateRandomWorker("Elevator");
        ElevatorWorkArea elevatorWorkArea = GameContext.Current.Mission.MissionBuilder.Elevator;
        elevatorWorkArea.TryChangeWorker(worker, 0, out movedWorker);
    }

    [Category("Gameplay")]
    public void TriggerAllBoosts()
    {
        foreach (BaseWorkArea workArea in GameContext.Current.Mission.MissionBuilder.Floors)
        {
            if (workArea is UnderConstructionWorkArea)
            {
                continue;
            }

            // DateTime.UtcNow is read separately for each work area, so the timestamps can differ
            // slightly.
            workArea.TriggerWorkAreaBoost(DateTime.UtcNow);
        }

        GameContext.Current.Mission.MissionBuilder.DelivererBase.TriggerWorkAreaBoost(DateTime.UtcNow);
        GameContext.Current.Mission.MissionBuilder.Elevator.TriggerWorkAreaBoost(DateTime.UtcNow);
    }

    [Category("System")]
    public int TargetFps
    {
        get { return Application.targetFrameRate; }
        set
        {
            // Accepts only -1 or values above 10. For example, 0, 5, 10 and -2 are ignored and
            // leave the frame rate unchanged.
            if (!(value == -1 || value > 10))
            {
                return;
            }

            Application.targetFrameRate = value;
        }
    }

    /// <summary>
    /// Specifies the minimum and maximum allowed range for a numeric option. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        /// <summary>
        /// Stored as given; nothing checks that min is not greater than max.
        /// </summary>
        public NumberRangeAttribute(double min, double max)
        {
            this.Min = min;
            this.Max = max;
        }
    }

    /// <summary>
    /// Specifies the up/down button increment for a numeric option.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            this.Increment = increment;
        }
    }

    /// <summary>
    /// Specifies the sorting priority (lower comes first, defaults to 0, can be negative) 
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            this.SortPriority = priority;
        }
    }

    /// <summary>
    /// Specifies the display name to use instead of autogenerated from identifier.
    /// For example, "GetMySettingValue" method will be displayed in options as "Get My Setting Value",
    /// use this to specify different name like "Setting Value".
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            this.Name = name;
        }
    }
}

namespace SRDebugger.UI.Controls.Data
{
    using System;
    using SRF;
    using SRF.Helpers;
    using UnityEngine;
    using UnityEngine.UI;

    public class ActionControl : OptionsControlBase
    {
        [RequiredField]
        public Button Button;

        /// <summary>
        /// Stays null until SetMethod is called; ButtonOnClick then warns and returns.
        /// </summary>
        private MethodReference _method;

        [RequiredField]
        public Text Title;

        public MethodReference Method { get { return this._method; } }

        protected override void Start()
        {
            base.Start();

            // The listener is added once in Start; clicks read _method at click time, so SetMethod
            // may run before or after this.
            this.Button.onClick.AddListener(this.ButtonOnClick);
        }

        private void ButtonOnClick()
        {
            if (this._method == null)
            {
                Debug.LogWarning("[SRDebugger.Options] No method set for action control", this);
                return;
            }

            try
            {
                // Any exception from the invoked method is caught and logged, so a failing action
                // does not escape the button's click handler.
                this._method.Invoke(null);
            }
            catch (Exception e)
            {
                Debug.LogError("[SRDebugger] Exception thrown while executing action.");
                Debug.LogException(e);
            }
        }

        public void SetMethod(string methodName, MethodReference method)
        {
            // Replaces both the method and the title, so the same control can be reused for
            // another action.
            _method = method;
            Title.text = methodName;
        }
    }
}
