/*
 * Builds and owns the mission scene. Awake creates the deliverer base, then the elevator fed from
 * the deliverer's sink, then the moving platform and fixed scenery. Build(floorCount) stacks the
 * floors and puts the rocket on the platform. SetupConstructionTower then binds the deliverer,
 * each built floor and the elevator to the floor data in GameInfo. LaunchRocket stops all work and
 * starts the launch minigame. Every work area's level-up and worker-change events are raised again
 * as OnFloorUpgraded and OnWorkerHired, and each floor's sink turns what it receives into money.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionBuilder : MonoBehaviour
{
	/// <summary>
	/// Lower bound for Build's clamp, so a fresh build gets at least one working floor under the
	/// under-construction top floor.
	/// </summary>
	private const int MinimumConstructionTowerSize = 2;

	[Header("UI HANDLES")]
	private Transform _uiUpperRightPivot;
	[SerializeField] private Transform _uiLowerLeftPivot;

	[Header("WORK AREAS")]
	[SerializeField] private DelivererWorkArea _deliverWorkAreaPrefab;
	private DelivererWorkArea _deliverWorkArea;
	[SerializeField] private ElevatorWorkArea _elevatorWorkAreaPrefab;
	private ElevatorWorkArea _elevatorWorkArea;
	[SerializeField] private BaseWorkArea _floorWorkAreaPrefab;
	[SerializeField] private BaseWorkArea _underConstructionFloorPrefab;
	/// <summary>
	/// Vertical gap between floors; the floor at index n sits n times this height above this
	/// object.
	/// </summary>
	[SerializeField] private float _floorHeight;
	public event Action<BaseWorkArea> FloorAdded;
	public event Action<BaseWorkArea, int> OnFloorUpgraded;
	public event Action<BaseWorkArea> OnWorkerHired;
	private List<BaseWorkArea> workAreaFloors = new List<BaseWorkArea>();

	[Header("ROCKETS")]
	[SerializeField] private int _rocketModelStageLife;
	[SerializeField] private Rocket[] _rocketModelPrefabs;
	[SerializeField] private Transform _rocketPosition;
    [SerializeField] private RocketLaunchMinigame launchRocketMinigame;

    [Header("PLATFORM")]
	[SerializeField] private GameObject _platformBase;
	private Transform _platformMoveBase;

	[Header("SCENARIO ASSETS")]
	[SerializeField] private Transform _assetsGroup;
	[SerializeField] private GameObject _outdoorPrefab;
	[SerializeField] private GameObject _topTowerPrefab;
	[SerializeField] private GameObject _floorPrefab;
	[SerializeField] private GameObject _floorBasePrefab;
	[SerializeField] private GameObject _hangarRoofPrefab;
	[SerializeField] private GameObject _hangarSectionPrefab;
	[SerializeField] private GameObject _hangarBasePrefab;

	private float _secondsElapsed;
	private float _distanceFromGround;

	public Rocket Rocket { get; private set; }
	public DelivererWorkArea DelivererBase
	{
		get
		{
			return _deliverWorkArea;
		}
	}
	public ElevatorWorkArea Elevator
	{
		get
		{
			return _elevatorWorkArea;
		}
	}
	public IReadOnlyList<BaseWorkArea> Floors
	{
		get
		{
			return workAreaFloors;
		}
	}
	public Transform UiUpperRightPivot { get => _uiUpperRightPivot; }
	public Transform UiLowerLeftPivot { get => _uiLowerLeftPivot; }
	private GameObject platformGO;
	private GameObject hangarRoofGO;
	private GameObject topTowerGO;

	private void Awake()
	{
		// Order matters: BuildElevator reads the deliverer's sink, and BuildRocket later parents
		// the rocket to the platform made here.
		BuildFloorBase();
		BuildElevator();
		BuildPlatform();
		BuildRemainScenario();
	}
	private void BuildPlatform()
	{
		// Keeps a single platform even if this runs again.
		if (platformGO == null)
		{
			platformGO = Instantiate(_platformBase);
			_platformMoveBase = platformGO.transform;
		}
	}

	private void BuildRemainScenario()
	{
		Instantiate(_outdoorPrefab, _assetsGroup.transform);
		Instantiate(_floorBasePrefab, _assetsGroup.transform);
		Instantiate(_hangarBasePrefab, _assetsGroup.transform);
	}

	private void BuildFloorBase()
	{
		_deliverWorkArea = Instantiate(_deliverWorkAreaPrefab, transform);
		_deliverWorkArea.OnLevelUpgrade += x => { OnFloorUpgraded?.Invoke(_deliverWorkArea, x); };
		_deliverWorkArea.OnChangeWorker += (x, y) => { OnWorkerHired?.Invoke(_deliverWorkArea); };
	}

	private void BuildElevator()
	{
		_elevatorWorkArea = Instantiate(_elevatorWorkAreaPrefab, transform);
		// The elevator's input is the deliverer's output bench, so goods flow from the base into
		// the elevator.
		_elevatorWorkArea.WorkBenchSource = _deliverWorkArea.WorkBenchSink;
		_uiUpperRightPivot = _elevatorWorkArea.TopPivot;
		_elevatorWorkArea.OnLevelUpgrade += x => { OnFloorUpgraded?.Invoke(_elevatorWorkArea, x); };
		_elevatorWorkArea.OnChangeWorker += (x, y) => { OnWorkerHired?.Invoke(_elevatorWorkArea); };
	}

	private void OnDestroy()
	{
		// The platform was instantiated without a parent, so it is not destroyed with this object
		// unless removed here.
		Destroy(platformGO);
	}

	public void CompleteRocket()
	{
		Rocket.CompleteRocket();
	}
	
	public void Build(int floorCount)
	{
		// For example, Build(1) becomes 2, and a count above GameInfo.MaximumFloors becomes that
		// maximum.
		int clampedFloorCount = Mathf.Clamp(floorCount, MinimumConstructionTowerSize, GameInfo.MaximumFloors);
		//Treat Towers
		BuildConstructionTower(clampedFloorCount);
		//Treat Rocket
		BuildRocket(clampedFloorCount);
	}
	
	/// <summary>
	/// Only floors past the current count are built, so calling this again with a larger count
	/// extends the tower; an under-construction top floor from the earlier build is then rebuilt
	/// as a working floor. The top floor is built as an under-construction floor and all others as
	/// working floors.
	/// </summary>
	private void BuildConstructionTower(int floorCount)
	{
		int lastFloor = floorCount - 1;
		// Example: 3 floors with an under-construction top, then Build(5): the top is removed,
		// floors 2 and 3 are built as working floors and floor 4 as under construction. With an
		// equal or smaller count, nothing changes.
		if (workAreaFloors.Count > 0 && workAreaFloors.Count < floorCount && workAreaFloors[workAreaFloors.Count - 1] is UnderConstructionWorkArea)
		{
			RemoveFloor(workAreaFloors.Count - 1);
		}
		for (var i = workAreaFloors.Count; i < floorCount; i++)
		{
			BuildFloor(i < lastFloor);
		}

		// The top tower and hangar roof are created once at the elevator's machine position and
		// are not moved when floors are added later.
		if (topTowerGO == null)
		{
			topTowerGO = Instantiate(_topTowerPrefab, _elevatorWorkArea.MachinePosition.position, Quaternion.identity, _assetsGroup.transform);
		}

		if (hangarRoofGO == null)
		{
			hangarRoofGO = Instantiate(_hangarRoofPrefab, _elevatorWorkArea.MachinePosition.position, Quaternion.identity, _assetsGroup.transform);
		}
	}

	public BaseWorkArea BuildFloor(bool setWorkers = true)
	{
		BaseWorkArea floorWorkAreaPrefab = setWorkers ? _floorWorkAreaPrefab : _underConstructionFloorPrefab;
		BaseWorkArea floor = Instantiate(floorWorkAreaPrefab, transform);
		Vector3 targetPosition = this.transform.position;
		// New floors stack by the count before adding: with 2 floors present, the third goes 2 ×
		// _floorHeight up.
		if (workAreaFloors.Count != 0)
		{
			targetPosition += Vector3.up * (_floorHeight * workAreaFloors.Count);
		}
		floor.transform.position = targetPosition;
		workAreaFloors.Add(floor);
		// The engine sits at the newest floor's height: after 3 floors, 2 × _floorHeight.
		int elevatorFloors = workAreaFloors.Count - 1;
		_distanceFromGround = _floorHeight * elevatorFloors;

		_elevatorWorkArea.PositionElevatorEngine(_distanceFromGround);

		// Only working floors join the elevator's route and get floor and hangar scenery.
		if (setWorkers)
		{
			_elevatorWorkArea.AddWorkbench(floor.WorkBenchSource);
			Instantiate(_floorPrefab, targetPosition, Quaternion.identity, _assetsGroup.transform);
			Instantiate(_hangarSectionPrefab, targetPosition, Quaternion.identity, _assetsGroup.transform);
		}
		// Each lambda captures this floor, so events name the floor that raised them.
		floor.OnLevelUpgrade += x => { OnFloorUpgraded?.Invoke(floor, x); };
		floor.OnChangeWorker += (prev, curr) => { OnWorkerHired?.Invoke(floor); };
		// Everything a floor's sink receives is turned straight into money, then the sink is
		// emptied so the same load is not counted twice. Subscribed once, when the floor is built.
		floor.WorkBenchSink.OnChange += (amount) =>
		{
			GameContext.Current.GameInfo.MoneyManager.Earn(amount);
			floor.WorkBenchSink.EmptyCurrentLoad();
		};

		return floor;
	}
	public void RemoveFloor(int floor)
	{
		// An index outside the list throws from the List indexer.
		BaseWorkArea floorToDestroy = workAreaFloors[floor];
		RemoveFloor(floorToDestroy);
	}
	public void RemoveFloor(BaseWorkArea floor)
	{
		workAreaFloors.Remove(floor);
		Destroy(floor.gameObject);
	}

	public void SetupConstructionTower()
	{
		SetupDeliverBase(GameContext.Current.GameInfo.Deliverer);
		for (int i = 0; i < workAreaFloors.Count; i++)
		{
			SetupFloor(workAreaFloors[i], i);
		}
		SetupElevator(GameContext.Current.GameInfo.Elevator);
	}
	
	private void SetupDeliverBase(Floor deliverFloor)
	{
		_deliverWorkArea.Setup(deliverFloor);
	}

	private void SetupElevator(Floor elevatorFloor)
	{
		_elevatorWorkArea.Setup(elevatorFloor);
	}

	private void SetupFloor(BaseWorkArea floor, int index)
	{
		// Each call adds at most one floor entry while GameInfo reports fewer floors than were
		// built, so that Floors[index] can be read next.
		if (GameContext.Current.GameInfo.FloorCount < workAreaFloors.Count)
		{
			GameContext.Current.GameInfo.AddFloor();
		}
		floor.Setup(GameContext.Current.GameInfo.Floors[index]);
		// Raised for every floor on each setup pass, not only for newly built ones.
		FloorAdded?.Invoke(floor);
	}
	private void StopWork()
	{
		//Stop elevator
		_elevatorWorkArea.StopWork();
		//Stop base
		_deliverWorkArea.StopWork();
		//Stop floors
		foreach (BaseWorkArea floor in Floors)
		{
			floor.StopWork();
		}
	}

	private void BuildRocket(int floorCount)
	{
		RocketSave save = null;

		// The rocket is made once, so a later Build with more floors extends the tower but keeps
		// the same rocket.
		if (Rocket == null)
		{
			// Example: stage life 5 and 12 floors gives ceil(2.4) = 3, which selects prefab index
			// 2. Counts past the last model use the last prefab.
			int modelIndex = (int)Mathf.Ceil(floorCount / (float)_rocketModelStageLife);

			if (modelIndex > _rocketModelPrefabs.Length)
			{
				//Build on Last Model...
				modelIndex = _rocketModelPrefabs.Length;
			}
			Rocket = Instantiate(_rocketModelPrefabs[modelIndex - 1], _rocketPosition.position, Quaternion.identity, _platformMoveBase.transform);
			save = GameContext.Current.GameInfo.RocketSave;

			Rocket.BuildRocket(floorCount, save);
		}
	}

	public void CompleteRocketPayload()
	{
		Rocket.ChangePayload(false);
	}

    public void LaunchRocket()
	{
		// Stops the elevator, the base and every floor before the launch begins.
		StopWork();
		// The serialized reference is replaced by the spawned instance.
		launchRocketMinigame = Instantiate(launchRocketMinigame);
		launchRocketMinigame.StartGame(Rocket, _platformMoveBase);
	}
}
