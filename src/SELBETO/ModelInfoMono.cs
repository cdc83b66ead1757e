/*
 * Component that lets a GameObject carry a settable string ID.
 */
using UnityEngine;

namespace SELBETO
{
    public class ModelInfoMono : MonoBehaviour
    {
        public string ID { get; set; }
    }
}
