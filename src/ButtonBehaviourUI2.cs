/*
 * A Button that, in play mode, lays a tinted copy of its own image over itself while it is not
 * interactable. Awake builds that overlay as a child object. Setting interactable through this
 * type shows or hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBehaviourUI2 : Button
{
    private Image blockImg;
    [SerializeField]
    private Color blockedColor = new Color(0.6981132f, 0.6981132f, 0.6981132f, 0.7372549f);

    private GameObject blockButtonObj;

    new public bool interactable
    {
        get { return base.interactable; }
        set
        {
            base.interactable = value;
            OnInteractableChange();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The overlay is built only while playing, so outside play mode blockButtonObj stays null.
        if (!Application.isPlaying)
        {
            return;
        }
        blockButtonObj = new GameObject("blockedButton", typeof(RectTransform));
        blockButtonObj.transform.SetParent(transform, false);
        blockButtonObj.transform.localScale = Vector3.one;
        blockButtonObj.AddComponent<Image>();

        Image normalImg = GetComponent<Image>();
        blockImg = blockButtonObj.GetComponent<Image>();

        // Anchors from 0 to 1 with zero sizeDelta and position make the overlay stretch exactly
        // over the button's rect.
        blockImg.rectTransform.anchorMax = Vector2.one;
        blockImg.rectTransform.anchorMin = Vector2.zero;

        blockImg.rectTransform.sizeDelta = Vector2.zero;
        blockImg.rectTransform.anchoredPosition = Vector2.zero;

        blockImg.sprite = normalImg.sprite;
        blockImg.type = normalImg.type;
        blockImg.material = normalImg.material;
        // As a raycast target, the active overlay catches pointer events above the button.
        blockImg.raycastTarget = true;
        blockImg.color = blockedColor;
        // The first state is set from the inspector value, because the setter below is not used
        // until later.
        blockButtonObj.SetActive(!interactable);
    }

    void OnInteractableChange()
    {
        // This relies on Awake having created the overlay.
        blockButtonObj.SetActive(!interactable);
    }
}
