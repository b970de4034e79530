/*
 * Builds a rocket as a stack of parts: engines on floor 0, body modules above them and a payload
 * on top, each made by its own factory and optionally restored from a RocketSave. Construction
 * progress from the mission state becomes a 0–1 fraction that is passed to every part's GoToStep.
 * Start subscribes to that progress only once the rocket-build objective is current. Completing
 * the rocket forces full progress, shows the full payload and starts its fuel particles.
 * PrepareRocket then stops them and spawns launch effects, which LaunchRocket fires while a
 * coroutine lifts the rocket.
 */
using Lormero;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour
{
	[SerializeField]
	private float _partsDistance;

	[SerializeField]
	private RocketPartFactory motorPartsFactory;

	[SerializeField]
	private RocketPartFactory bodyPartsFactory;

	[SerializeField]
	private RocketPartFactory payloadPartsFactory;

	[SerializeField]
	private RocketParticle _rocketParticles;

	[SerializeField]
	private AnimationCurve _acceleration;
	[SerializeField]
	private float _maxAccelerationTime;
	[SerializeField]
	private float _rocketSpeedMultiplier;

	private RocketPart payloadPart;

	private float previousDelta;

	private ParticleSystem _fuelParticles;
	private RocketParticle _rocketFX;

	private readonly List<RocketPart> rocketParts = new List<RocketPart>();
	private const int MinimumRocketSize = 2;

	public AnimationCurve Acceleration => _acceleration;
	public float MaxAccelerationTime => _maxAccelerationTime;
	public float SpeedMultiplier => _rocketSpeedMultiplier;

	public RocketPart Payload
	{
		get { return this.payloadPart; }
	}

	private void OnValidate()
	{
		// Keeps the acceleration time positive, since LiftRocketRoutine divides elapsed time by
		// it.
		if (this._maxAccelerationTime <= 0)
		{
			this._maxAccelerationTime = 0.1f;
		}
	}

	private void Awake()
	{
		// Deactivates every step object in the body factory's groups before any part is built.
		this.bodyPartsFactory.Initialize();
	}

	private void Start()
	{
		MainObjectiveState currentState = GameContext.Current.Mission.CurrentState;

		if (currentState.State == ObjectiveStateEnum.RocketBuildObjectiveState)
		{
			this.ListenToState();
		}
		else if (currentState.State < ObjectiveStateEnum.RocketBuildObjectiveState)
		{
			// The handler is declared before it is assigned, so the lambda can unsubscribe itself
			// once the build objective begins.
			Action<ObjectiveStateEnum> evaluateIfShouldListen = null;
			evaluateIfShouldListen = state =>
			{
				if (state == ObjectiveStateEnum.RocketBuildObjectiveState)
				{
					ListenToState();
					GameContext.Current.Mission.OnObjectiveCompleted -= evaluateIfShouldListen;
				}
			};
			GameContext.Current.Mission.OnObjectiveCompleted += evaluateIfShouldListen;
		}
	}

	public void BuildRocket(int targetHeight, RocketSave save)
	{
		MainObjectiveState currentState = GameContext.Current.Mission.CurrentState;
		// Using the target as the maximum means the clamp only raises small values: a target of 1
		// becomes 2, while 5 stays 5.
		int rocketFinalHeight = Mathf.Clamp(targetHeight, MinimumRocketSize, targetHeight);

		// A save made for a different height is discarded. Its groups are cleared and refilled
		// with nulls, so every part is built fresh and writes its own entry.
		if (save != null && save.Level != rocketFinalHeight)
		{
			if (save.RocketPartGroups == null)
			{
				save.RocketPartGroups = new List<RocketPartSave>();
			}
			else
			{
				save.RocketPartGroups.Clear();
			}

			// Fills indices 0 through the height inclusive: a height of 4 gives five null slots,
			// so the payload's index 4 exists.
			for (int i = save.RocketPartGroups.Count; i <= rocketFinalHeight; i++)
			{
				save.RocketPartGroups.Add(null);
			}

			save.Level = rocketFinalHeight;
		}

		if (this.rocketParts.Count == 0)
		{
			this.rocketParts.Add(this.BuildEngines(0, save == null ? null : save.RocketPartGroups[0]));
		}
		// With a height of 4, this loop adds body parts for floors 1 and 2 after the engines on
		// floor 0, and the payload follows.
		for (int i = this.rocketParts.Count; i < rocketFinalHeight - 1; i++)
		{
			this.rocketParts.Add(this.BuildBodyPart(i, save == null ? null : save.RocketPartGroups[i]));
		}
		if (this.rocketParts.Count < rocketFinalHeight)
		{
			// The payload's floor number is the height itself, one past its list index, and
			// BuildPayload subtracts 1 when placing it.
			this.rocketParts.Add(this.BuildPayload(rocketFinalHeight, save == null ? null : save.RocketPartGroups[rocketFinalHeight]));
		}

		// After the build objective the rocket is shown finished. During it, the payload shows as
		// a preview only while a new floor is in progress.
		if (currentState.State > ObjectiveStateEnum.RocketBuildObjectiveState)
		{
			this.CompleteRocket();
		}

		if (currentState.State == ObjectiveStateEnum.RocketBuildObjectiveState)
		{
			RocketBuildObjectiveStateEnum rocketBuildState = ((RocketBuildObjectiveState)currentState).SubState;
			bool isUnderConstruction = rocketBuildState == RocketBuildObjectiveStateEnum.NewFloorObjectiveState;
			this.ChangePayload(isUnderConstruction);
		}
	}

	public void CompleteRocket()
	{
		// Full progress makes every part jump to its final step.
		this.EvaluateRocketConstructionProgress(Number.One, Number.One);
		this.ChangePayload(false);
		this.StartFuelParticles();
	}

	private void StartFuelParticles()
	{
		// Reads the particle system from whichever payload object is active, so the payload must
		// already be built.
		this._fuelParticles = this.Payload.ActivePart.GetComponent<PayloadPart>().FuelParticles;
		this._fuelParticles.Play();
	}

	private void StopFuelParticles()
	{
		this._fuelParticles.Stop();
	}

	private void ListenToState()
	{
		MainObjectiveState currentState = GameContext.Current.Mission.CurrentState;

		// Subscribes to progress, applies the current progress at once, and on completion finishes
		// the rocket and drops the progress handler.
		currentState.OnUpdateProgress += this.EvaluateRocketConstructionProgress;

		this.EvaluateRocketConstructionProgress(currentState.CurrentObjective.current, currentState.CurrentObjective.goal);

		currentState.OnCompleteProgress += (_) =>
		{
			this.CompleteRocket();
			currentState.OnUpdateProgress -= this.EvaluateRocketConstructionProgress;
		};
	}

	private void EvaluateRocketConstructionProgress(Number current, Number max)
	{
		// Example: a current value of 3 against a goal of 10 gives 0.3.
		float progressDelta = (current / max).ToSingle();
		// Parts only advance when progress grows by more than 2%, which limits instantiation and
		// save writes; full progress always advances them, and progress that drops (a reset) is
		// counted from its new value.
		if (progressDelta - this.previousDelta > 0.02f || progressDelta >= 1f || progressDelta < this.previousDelta)
		{
			foreach (RocketPart rocketPart in this.rocketParts)
			{
				rocketPart.GoToStep(progressDelta);
			}
			previousDelta = progressDelta;
		}
	}

	private RocketPart BuildEngines(int floorNumber, RocketPartSave save)
	{
		// Engines get no offset and sit at the rocket's origin.
		return this.motorPartsFactory.Instantiate(
				this.transform,
				RocketPartType.Motor,
				floorNumber,
				save);
	}

	private RocketPart BuildBodyPart(int floorNumber, RocketPartSave save)
	{
		// Body floor n is raised by n times the part spacing.
		return this.bodyPartsFactory.Instantiate(
				this.transform,
				RocketPartType.Module,
				floorNumber,
				save,
				Vector3.up * this._partsDistance * floorNumber);
	}

	private RocketPart BuildPayload(int floorNumber, RocketPartSave save)
	{
		// The payload is placed at floorNumber - 1 spacings: with a height of 4 it sits at 3
		// spacings, directly above body floor 2.
		var rocketPart = this.payloadPartsFactory.Instantiate(
				this.transform,
				RocketPartType.Payload,
				floorNumber,
				save,
				Vector3.up * this._partsDistance * (floorNumber - 1));

		this.payloadPart = rocketPart;
		return rocketPart;
	}

	public void ChangePayload(bool isUnderConstruction)
	{
		this.payloadPart.ActivePart.GetComponent<PayloadPart>().SetPreviewActive(isUnderConstruction);
	}

	public Bounds CalculateRocketBounds()
	{
		// Starts from the first part's renderer bounds and grows to enclose the first child
		// renderer of every part, so the list must not be empty.
		Bounds bounds = this.rocketParts[0].ActivePart.GetComponentInChildren<Renderer>().bounds;
		foreach (RocketPart rocketPart in this.rocketParts)
		{
			bounds.Encapsulate(rocketPart.ActivePart.GetComponentInChildren<Renderer>().bounds);
		}

		return bounds;
	}

	public void PrepareRocket()
	{
		this.StopFuelParticles();
		// The effect is parented to the rocket, so it moves with it.
		this._rocketFX = Instantiate(this._rocketParticles, transform);
	}

	public void LaunchRocket()
	{
		StartCoroutine(this.LiftRocketRoutine());
		this._rocketFX.Fire();
	}

	private IEnumerator LiftRocketRoutine()
	{
		// The curve's input is elapsed time divided by MaxAccelerationTime. Each frame's rise is
		// the multiplier times the frame time times the curve value. The loop has no exit, so the
		// rocket keeps rising until the coroutine or object is stopped.
		float delta = 0;
		float elapsedTime = 0;

		while (true)
		{
			this.transform.Translate(Vector3.up * this._rocketSpeedMultiplier * Time.deltaTime * this._acceleration.Evaluate(delta));

			yield return null;

			elapsedTime += Time.deltaTime;
			delta = elapsedTime / this.MaxAccelerationTime;
		}
	}
}
