// Stand-in for the Unity engine: Material and Shader (values are kept, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // Every name is found; the same name gives the same shader.
        public static Shader Find(string name)
        {
            // Where Unity gives null for a name with no such shader, a new shader is made here and
            // kept under that name.
            Shader s;
            if (!found.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                found[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, int> ints;

        public Shader shader { get; private set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = string.Empty;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            if (source.ints != null) ints = new Dictionary<string, int>(source.ints);
        }

        public void SetInt(string propertyName, int value)
        {
            if (ints == null) ints = new Dictionary<string, int>();
            ints[propertyName] = value;
        }
    }
}
