// Stand-in for HighlightingSystem's Highlighter (an outline effect). Nothing is drawn.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public void ConstantOn(Color color, float time = 0.25f)
        {
        }

        public void ConstantOff(float time = 0.25f)
        {
        }
    }
}
