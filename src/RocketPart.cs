/*
 * Models one rocket floor as a series of construction step objects followed by one of several
 * final variations, taken from a RocketPartGroup's prefabs. GoToStep moves a part forward only: it
 * instantiates the new step's object, hides the previous one, places the new one at the part's
 * offset and writes group, floor and step into the game's RocketSave. RocketPartFactory picks a
 * group at random or restores one from a save.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.Serialization;

public class RocketPart
{
	public readonly RocketPartType PartType;

	private readonly Transform parent;

	private readonly float stepAdvanceDelta;

	private readonly Vector3 position;

	private readonly GameObject[] constructionSteps;

	private readonly GameObject[] finalStepVariations;

	private bool complete;

	private float randomStepTimeModifier;

	public RocketPart(
			int groupIndex,
			int floorIndex,
			int stepIndex,
			Transform parent,
			GameObject[] constructionSteps,
			GameObject[] finalStepVariations,
			RocketPartType partType,
			Vector3 position)
	{
		this.GroupIndex = groupIndex;
		this.FloorIndex = floorIndex;
		this.parent = parent;
		this.constructionSteps = constructionSteps ?? new GameObject[0];
		this.finalStepVariations = finalStepVariations ?? new GameObject[0];
		this.PartType = partType;
		this.position = position;
		// Progress is split into one band per construction step plus one for completion: 3 steps
		// give bands of 0.25.
		this.stepAdvanceDelta = 1f / (this.constructionSteps.Length + 1);

		this.HideAll();

		// The saved or chosen step is restored without a random choice, so a step past the
		// construction steps selects that exact variation.
		this.GoToStep(stepIndex, false);
	}

	public int GroupIndex { get; }

	public int FloorIndex { get; }


	/// <summary>
	/// A value of -1 means nothing is shown yet, so the first move to step 0 goes ahead.
	/// </summary>
	public int CurrentStepIndex { get; private set; } = -1;

	public GameObject ActivePart { get; private set; }

	public void GoToStep(float delta)
	{
		// Full progress jumps straight to the final step.
		if (delta == 1)
		{
			this.GoToStep(this.constructionSteps.Length);
		}
		else
		{
			// Example: with bands of 0.25 and a modifier of 0.02, progress 0.6 gives floor(0.6 /
			// 0.27) = 2. The modifier stretches the bands slightly, so parts do not all advance in
			// the same frame.
			this.GoToStep(Mathf.FloorToInt(delta / (this.stepAdvanceDelta + this.randomStepTimeModifier)));
		}
	}

	public void GoToStep(int targetStep, bool randomFinalStep = true)
	{
		// Only forward moves happen, and a completed part never changes again.
		if (this.CurrentStepIndex >= targetStep)
		{
			return;
		}
		if (this.complete)
			return;

		this.CurrentStepIndex = targetStep;
		// The previous step's instance is hidden, not destroyed.
		this.ActivePart?.SetActive(false);

		if (targetStep >= this.constructionSteps.Length)
		{
			foreach (GameObject go in this.constructionSteps)
			{
				go.SetActive(false);
			}

			int finalStepIndex = 0;
			if (randomFinalStep)
			{
				finalStepIndex = UnityEngine.Random.Range(0, this.finalStepVariations.Length);
			}
			else
			{
				// Without random choice the steps past the construction steps give the
				// final-variation index, as when restoring a saved part.
				finalStepIndex = targetStep - this.constructionSteps.Length;
			}

			// The array slot is replaced with the new instance, so from here on the slot and
			// ActivePart both refer to the scene copy.
			this.finalStepVariations[finalStepIndex] = UnityEngine.Object.Instantiate(this.finalStepVariations[finalStepIndex], this.parent);
			this.ActivePart = this.finalStepVariations[finalStepIndex];

			// Once complete, CurrentStepIndex counts the construction steps plus the chosen
			// variation index, which the save then records.
			this.CurrentStepIndex = this.constructionSteps.Length + finalStepIndex;
			this.complete = true;
		}
		else
		{
			this.constructionSteps[targetStep] = UnityEngine.Object.Instantiate(this.constructionSteps[targetStep], this.parent);
			this.ActivePart = this.constructionSteps[targetStep];

			this.CurrentStepIndex = targetStep;
		}

		// A new modifier between 0 and 0.05 is drawn after each step.
		this.randomStepTimeModifier = UnityEngine.Random.Range(0f, 0.05f);
		// Resets the object to the parent's origin, then adds the floor offset in world space.
		this.ActivePart.transform.localPosition = Vector3.zero;
		this.ActivePart.transform.position += this.position;
		this.ActivePart.SetActive(true);

		this.SaveToGameInfo();
	}

	private void SaveToGameInfo()
	{
		RocketSave save = GameContext.Current.GameInfo.RocketSave;
		// The save's list must already have a slot for this floor; a null slot gets a new entry.
		RocketPartSave partSave = save.RocketPartGroups[this.FloorIndex] ?? new RocketPartSave();
		partSave.GroupIndex = this.GroupIndex;
		partSave.StepIndex = this.CurrentStepIndex;
		partSave.FloorIndex = this.FloorIndex;
		save.RocketPartGroups[this.FloorIndex] = partSave;
	}

	public void HideAll()
	{
		// Objects for which IsPrefab is true are skipped, and only the rest are deactivated.
		foreach (GameObject go in constructionSteps.Union(finalStepVariations))
		{
			if (!go.IsPrefab())
				go.SetActive(false);
		}
	}
}

[Serializable]
public class RocketPartFactory
{
	[SerializeField]
	private RocketPartGroup[] rocketPartGroup;

	public void Initialize()
	{
		foreach (RocketPartGroup partGroup in this.rocketPartGroup)
		{
			partGroup.Initialize();
		}
	}

	public RocketPart Instantiate(
			Transform parent,
			RocketPartType partType,
			int floorIndex,
			RocketPartSave save,
			Vector3 position = default)
	{
		// Without a save, a random group is chosen. A save whose group index is out of range is
		// handled the same way but keeps its floor index.
		if (save == null)
		{
			return this.Instantiate(parent, partType, floorIndex, position);
		}
		else if (save.GroupIndex >= this.rocketPartGroup.Length)
		{
			Debug.LogError("Possible rocket part save corruption. Fixing...");
			return this.Instantiate(parent, partType, save.FloorIndex, position);
		}
		else
		{
			return this.Instantiate(parent, partType, save.GroupIndex, save.FloorIndex, save.StepIndex, position);
		}
	}

	private RocketPart Instantiate(
			Transform parent,
			RocketPartType partType,
			int floorIndex,
			Vector3 position = default)
	{
		// Returns null when no groups are configured.
		if (this.rocketPartGroup == null || this.rocketPartGroup.Length == 0)
		{
			return null;
		}

		int groupIndex = UnityEngine.Random.Range(0, this.rocketPartGroup.Length);
		int stepIndex = 0;
		// Payloads start at a random index within the variation count; other parts start at step
		// 0.
		if (partType == RocketPartType.Payload)
		{
			stepIndex = UnityEngine.Random.Range(0, this.rocketPartGroup[groupIndex].FinalStepVariations.Length);
		}

		return this.Instantiate(parent, partType, groupIndex, floorIndex, stepIndex, position);
	}

	private RocketPart Instantiate(
			Transform parent,
			RocketPartType partType,
			int groupIndex,
			int floorIndex,
			int stepIndex,
			Vector3 position = default)
	{
		RocketPartGroup partGroup = this.rocketPartGroup[groupIndex];

		return new RocketPart(
				groupIndex,
				floorIndex,
				stepIndex,
				parent,
				partGroup.ConstructionSteps.ToArray(),
				partGroup.FinalStepVariations.ToArray(),
				partType,
				position);
	}
}

[Serializable]
public class RocketPartGroup
{
	[SerializeField]
	[FormerlySerializedAs("ConstructionSteps")]
	private GameObject[] constructionSteps;

	[SerializeField]
	[FormerlySerializedAs("FinalStepVariations")]
	private GameObject[] finalStepVariations;

	public GameObject[] ConstructionSteps => this.constructionSteps;

	public GameObject[] FinalStepVariations => this.finalStepVariations;

	public void Initialize()
	{
		foreach (GameObject step in this.ConstructionSteps)
		{
			step.SetActive(false);
		}
		foreach (GameObject step in this.FinalStepVariations)
		{
			step.SetActive(false);
		}
	}
}
