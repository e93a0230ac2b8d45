// Stand-in for Unity's UI package (UnityEngine.UI): Button, Image and Text keep what is set on them.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1f;
        public Material material { get; set; }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Button : MonoBehaviour
    {
        Image image_;

        public bool interactable { get; set; } = true;

        /// <summary>The button's target graphic: the Image on its object unless another is set.</summary>
        public Image image { get { return image_ != null ? image_ : GetComponent<Image>(); } set { image_ = value; } }
    }
}
