/*
 * One-shot dialog: Setup fills the title and body and keeps the callback, and Close runs the base
 * close, calls the callback if there is one, then destroys the popup object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SimplePopup : CloseableUI
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text body;

    private Action onClose;

    public void Setup(string title, string body, Action onClose)
    {
        this.title.text = title;
        this.body.text = body;
        this.onClose = onClose;
    }

    public override void Close()
    {
        base.Close();
        if (onClose != null)
            onClose();

        GameObject.Destroy(gameObject);
    }
}
