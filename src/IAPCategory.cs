/*
 * Shop category panel that exposes its loading spinner, found among its children even when
 * inactive, and shows or hides its offers object.
 */
using UnityEngine;

public class IAPCategory : MonoBehaviour
{
    [SerializeField] private GameObject offers;

    public LoadingUI Loading { get; private set; }

    private void Awake()
    {
        Loading = GetComponentInChildren<LoadingUI>(true);
    }

    public void SetOffersActive(bool active)
    {
        offers.SetActive(active);
    }
}
