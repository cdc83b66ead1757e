// Stand-in for UnityEngine.Material and UnityEngine.Shader: nothing is drawn; a material keeps the
// shader, colours and textures set on it and gives them back ("_Color" is color, "_MainTex" is mainTexture).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        Shader() { }

        // Any name gives a shader object of that name.
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        // Lists, not dictionaries, so that Instantiate copies them.
        List<string> m_ColorNames = new List<string>();
        List<Color> m_Colors = new List<Color>();
        List<string> m_TextureNames = new List<string>();
        List<Texture> m_Textures = new List<Texture>();

        Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_ColorNames = new List<string>(source.m_ColorNames);
            m_Colors = new List<Color>(source.m_Colors);
            m_TextureNames = new List<string>(source.m_TextureNames);
            m_Textures = new List<Texture>(source.m_Textures);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        // The stand-in's shaders have the common properties and whatever was set.
        public bool HasProperty(string name) =>
            name == "_Color" || name == "_MainTex" || m_ColorNames.Contains(name) || m_TextureNames.Contains(name);

        public void SetColor(string name, Color value)
        {
            int i = m_ColorNames.IndexOf(name);
            if (i >= 0) m_Colors[i] = value;
            else { m_ColorNames.Add(name); m_Colors.Add(value); }
        }

        // Unset colours read as white, the usual shader default.
        public Color GetColor(string name)
        {
            int i = m_ColorNames.IndexOf(name);
            return i >= 0 ? m_Colors[i] : Color.white;
        }

        public void SetTexture(string name, Texture value)
        {
            int i = m_TextureNames.IndexOf(name);
            if (i >= 0) m_Textures[i] = value;
            else { m_TextureNames.Add(name); m_Textures.Add(value); }
        }

        public Texture GetTexture(string name)
        {
            int i = m_TextureNames.IndexOf(name);
            return i >= 0 ? m_Textures[i] : null;
        }
    }
}
