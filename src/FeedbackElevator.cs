/*
 * Shows the elevator's current load as text and refreshes it on every OnLoadChange raised by the
 * ElevatorWorkArea on the same object.
 */
using TMPro;
using UnityEngine;
using Lormero;
public class FeedbackElevator : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro _currentResources;
    [SerializeField]
    private Color _emptyTextColor;

    private void Start()
    {
        var workArea = GetComponent<ElevatorWorkArea>();
        workArea.OnLoadChange += UpdateResourceText;
        // Shows the stored source bench load before any change event arrives; this needs FloorData
        // to be set by the time Start runs.
        UpdateResourceText(workArea.FloorData.SourceWorkBenchLoad);
    }

    private void UpdateResourceText(Number current)
    {
        if (_currentResources == null)
        {
            return; 
        }
        
        // An empty load shows a fixed placeholder in the empty colour instead of a formatted
        // number.
        if (Mathn.ApproximatelyZero(current))
        {
            _currentResources.color = _emptyTextColor;
            _currentResources.text = "000";
        }
        else
        {
            _currentResources.color = Color.white;
            _currentResources.text = current.ToNiceString(true);
        }
    }
}
