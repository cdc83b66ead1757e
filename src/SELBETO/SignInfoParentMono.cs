/*
 * A component that only stores an ID string on its object.
 */
using UnityEngine;
namespace SELBETO
{
    public class SignInfoParentMono : MonoBehaviour
    {
        public string ID;
    }

}
