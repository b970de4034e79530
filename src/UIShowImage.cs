/*
 * Fades a black overlay image from opaque to clear over _timeToShow seconds, then disables it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIShowImage : MonoBehaviour {

    [SerializeField] float _timeToShow;

    private Image _img;

    void Awake()
    {
        _img = GetComponent<Image>();
        _img.enabled = true;
        StartCoroutine(ShowImg());
    }

    IEnumerator ShowImg()
    {
        float t = 0;

        while (t < 1f)
        {
            // With _timeToShow at 2, each frame adds deltaTime/2, so t reaches 1 after about two
            // seconds.
            t += Time.deltaTime / _timeToShow;
            _img.color = new Color(0, 0, 0, Mathf.Lerp(1, 0, t));
            yield return null;
        }
        _img.enabled = false;
    }
}
