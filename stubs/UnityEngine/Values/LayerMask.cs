// Stand-in for UnityEngine.LayerMask: a bit mask of layers, convertible to and from int; and SortingLayer, of which
// only the Default layer (id 0, value 0) exists, as no project settings are here.
namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }

    public struct SortingLayer
    {
        public static int GetLayerValueFromID(int id)
        {
            return 0;
        }
    }
}
