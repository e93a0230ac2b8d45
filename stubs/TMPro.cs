// Stand-in for TextMeshPro (TMPro): the world-space and UI text components keep their text and colour.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
