using SELBETO;
using UnityEngine;

namespace SELBETO
{
        /// <summary>
        /// Has no behaviour of its own. Attaching it changes nothing.
        /// </summary>
        public class CubeView : MonoBehaviour
        {

                // Use this for initialization
                void Start()
                {

                }

                // Update is called once per frame
                void Update()
                {

                }




        }
}
