/*
 * Writes the chosen planet's stored currency into its text once on Awake, without later refresh,
 * and caches the required UI3DElement anchor.
 */
using UnityEngine;
using Lormero.UI;
using UnityEngine.UI;

[RequireComponent(typeof(UI3DElement))]
public class TotalRewardUI : MonoBehaviour
{
    [SerializeField] int planet;
    [SerializeField] Text totalPlanetCurrency;
    private UI3DElement anchor;

    public UI3DElement Anchor => anchor;

    private void Awake()
    {
        anchor = GetComponent<UI3DElement>();
        totalPlanetCurrency.text = ApplicationSession.Instance.GetPlanetCurrency(planet).ToNiceString(true);
    }
}
