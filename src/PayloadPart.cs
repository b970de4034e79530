/*
 * Switches a payload object between its full model and a preview model, and hides both on Awake.
 * Showing the preview also replaces the texture on the preview's last material with the current
 * mission's payload texture. When the database has no texture under that name, the generic payload
 * texture is used instead.
 */
using System.Linq;
using UnityEngine;

public class PayloadPart : MonoBehaviour
{
	private const string GenericPayloadName = "payload_supplies";

	[SerializeField]
	private GameObject fullPayload;
	[SerializeField]
	private GameObject previewPayload;

	public ParticleSystem FuelParticles
	{
		get { return this.GetComponentInChildren<ParticleSystem>(); }
	}

	private void Awake()
	{
		this.HideAll();
	}

	private void HideAll()
	{
		this.fullPayload.SetActive(false);
		this.previewPayload.SetActive(false);
	}

	public void SetPreviewActive(bool active)
	{
		this.fullPayload.SetActive(!active);
		this.previewPayload.SetActive(active);

		// Renderer.materials returns an array copy, so the edited array has to be assigned back to
		// take effect.
		var materials = this.previewPayload.GetComponent<Renderer>().materials;
		materials.Last().mainTexture = GetPayloadTexture();
		this.previewPayload.GetComponent<Renderer>().materials = materials;
	}

	public void SetPayloadActive(bool active)
	{
		this.fullPayload.SetActive(active);
		this.previewPayload.SetActive(!active);
	}

	private Texture GetPayloadTexture()
	{
		int currentMission = GameContext.Current.GameInfo.CurrentMission;
		TextureDatabase textureDatabase = GameContext.Current.HangarResources.PayloadTextures;
		string spriteName = MissionDatabase.Instance.Missions.GetMission(currentMission).PayloadId;
		var payloadTexture = textureDatabase.GetByName(spriteName);
		if (payloadTexture == null)
			payloadTexture = textureDatabase.GetByName(GenericPayloadName);

		return payloadTexture;
	}
}
