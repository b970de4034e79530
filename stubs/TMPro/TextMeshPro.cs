// Stand-in for TextMesh Pro's text components: they hold their text and draw nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        public virtual string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshPro : TMP_Text { }
}
