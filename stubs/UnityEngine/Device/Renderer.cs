// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer and LineRenderer: nothing is drawn.
// Materials are kept; as in Unity, reading material/materials first gives this renderer its own copies,
// while sharedMaterial(s) are the shared ones.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Renderers that have their own material copies; kept outside the fields so that a copy made by
        // Instantiate makes its own copies again.
        static readonly ConditionalWeakTable<Renderer, object> s_Instanced = new ConditionalWeakTable<Renderer, object>();

        Material[] m_Materials = new Material[0];
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material material
        {
            get
            {
                Instance();
                return m_Materials.Length > 0 ? m_Materials[0] : null;
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; s_Instanced.AddOrUpdate(this, null); }
        }

        void Instance()
        {
            if (s_Instanced.TryGetValue(this, out _)) return;
            s_Instanced.AddOrUpdate(this, null);
            for (int i = 0; i < m_Materials.Length; i++)
            {
                var m = m_Materials[i];
                if (m != null) m_Materials[i] = new Material(m) { name = m.name + " (Instance)" };
            }
        }

        // Nothing is drawn, so the bounds are an empty box at the object's position.
        public Bounds bounds => new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public LineTextureMode textureMode { get; set; }

        public int positionCount
        {
            get => m_Positions.Length;
            set
            {
                var p = new Vector3[value < 0 ? 0 : value];
                System.Array.Copy(m_Positions, p, System.Math.Min(p.Length, m_Positions.Length));
                m_Positions = p;
            }
        }

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position;
        }

        public void SetPositions(Vector3[] positions)
        {
            if (positions == null) return;
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i];
        }

        public Vector3 GetPosition(int index) => m_Positions[index];
    }
}
