// Stand-in for UnityEngine.UI.Outline (plain replacement of the Unity engine's UI, see README).
namespace UnityEngine.UI
{
    public class Outline : MonoBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }
    }
}
