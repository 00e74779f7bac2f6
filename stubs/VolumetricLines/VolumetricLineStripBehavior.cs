// Stand-in for VolumetricLines.VolumetricLineStripBehavior (the Volumetric Lines asset-store package, see README).
// Nothing is drawn: the component keeps the line's colour.
namespace VolumetricLines
{
    using UnityEngine;

    public class VolumetricLineStripBehavior : MonoBehaviour
    {
        [SerializeField] private Color m_color = Color.white;

        public Color LineColor
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }
}
