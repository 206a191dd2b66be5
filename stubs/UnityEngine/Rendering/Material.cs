// Stand-in for UnityEngine.Material and Shader (Unity engine, not available here): nothing is
// rendered; a material keeps its shader, colour and named textures to be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        Shader()
        {
        }

        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        // For placeholders made by the Resources loader.
        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return m_Textures.TryGetValue(name, out Texture t) ? t : null;
        }
    }
}
