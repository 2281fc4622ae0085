// Stand-in for TextMesh Pro (TMPro): a UI label holding its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = string.Empty;
    }
}
