// Stand-in for UnityEngine.Bounds: an axis-aligned box given by centre and size.
namespace UnityEngine
{
    /// <summary>
    /// Stores centre and size only and lacks Unity's Contains, Encapsulate and Intersects.
    /// </summary>
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public Vector3 extents
        {
            get => size * 0.5f;
            set => size = value * 2f;
        }

        public Vector3 min
        {
            get => center - extents;
            set => SetMinMax(value, max);
        }

        public Vector3 max
        {
            get => center + extents;
            set => SetMinMax(min, value);
        }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            size = max - min;
            center = min + size * 0.5f;
        }
    }
}
