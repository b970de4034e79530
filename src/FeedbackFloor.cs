/*
 * Mirrors a floor's source bench load in its label and in which signs and props are visible,
 * updating on each OnSourceWorkBenchValueChange from the work area on the same object. When empty,
 * it shows the empty sign and hides all cargo. When loaded, it shows the load sign and either
 * resource boxes or fuel barrels, depending on the mission state.
 */
using TMPro;
using UnityEngine;
using Lormero;
public class FeedbackFloor : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro _currentResources;
    [SerializeField]
    private Color _emptyTextColor;
    [SerializeField] private GameObject _loadSign, _emptySign;
    [SerializeField] private GameObject _resources, _fuelBarrels; 

    private void Start()
    {
        var workArea = GetComponent<BaseWorkArea>();
        workArea.OnSourceWorkBenchValueChange += UpdateResourceText;
        // Applies the stored load once so the visuals match before the first change event;
        // FloorData must already be set.
        UpdateResourceText(workArea.FloorData.SourceWorkBenchLoad);
    }

    private void UpdateResourceText(Number current)
    {
        // Without a label nothing is updated, so the signs and props keep whatever state they had.
        if (_currentResources == null)
            return;

        if (Mathn.ApproximatelyZero(current))
        {
            _currentResources.color = _emptyTextColor;
            _currentResources.text = "000";
            // Each optional object is null-checked, so a floor can leave any of them unassigned.
            if (_loadSign != null)
                _loadSign.SetActive(false);
            if (_emptySign != null)
                _emptySign.SetActive(true);
            if (_resources != null)
                _resources.SetActive(false);
            if (_fuelBarrels != null)
                _fuelBarrels.SetActive(false);
        }
        else
        {
            _currentResources.color = Color.white;
            _currentResources.text = current.ToNiceString(true);
            if (_loadSign != null)
                _loadSign.SetActive(true);
            if (_emptySign != null)
                _emptySign.SetActive(false);

            // From the fuel phase on, a loaded floor shows fuel barrels instead of resource
            // boxes.
            if (GameContext.Current.Mission.CurrentState.State >= ObjectiveStateEnum.FuelObjectiveState)
            {
                if (_fuelBarrels != null)
                {
                    _fuelBarrels.SetActive(true);
                }
                if (_resources != null)
                    _resources.SetActive(false);
            }
            else
            {
                if (_resources != null)
                    _resources.SetActive(true);
                if (_fuelBarrels != null)
                    _fuelBarrels.SetActive(false);
            }
        }
    }
}
