// Stand-in for TextMesh Pro: TextMeshPro, a 3D text component (its text and colour kept; nothing drawn).
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// A text shown in the world: keeps its text and colour.
    /// </summary>
    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField]
        private string m_text = string.Empty;

        [SerializeField]
        private Color m_fontColor = Color.white;

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public Color color
        {
            get { return m_fontColor; }
            set { m_fontColor = value; }
        }
    }
}
