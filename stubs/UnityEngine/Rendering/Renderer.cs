// Stand-in for UnityEngine.Renderer, SpriteRenderer and Animator (Unity engine, not available
// here): nothing is drawn or animated; state is stored to be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool m_Instanced;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!m_Instanced && m_Material != null)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    m_Instanced = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_Instanced = true;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        // Stand-in only: the state last started with Play.
        public string playingState { get; private set; }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return m_Bools.TryGetValue(name, out bool value) && value;
        }

        public void Play(string stateName)
        {
            playingState = stateName;
        }
    }
}
