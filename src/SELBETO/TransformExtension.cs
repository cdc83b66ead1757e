/*
 * Searches a transform's hierarchy by name: direct children first through Transform.Find, then
 * each child's subtree in order. Returns the first match, or null.
 */
using UnityEngine;


namespace SELBETO
{
    public static class TransformExtension
    {

        public static Transform FindChildByName(
                this Transform target,
                string childName)
        {


            var childTransf = target.Find(childName);
            if (childTransf == null)
            {
                foreach (Transform child in target)
                {
                    childTransf = FindChildByName(child,
                              childName);
                    if (childTransf != null)
                        return childTransf;
                }
            }
            return childTransf;
        }

        /// <summary>
        /// Returns null both when no child has the name and when the found child has no T
        /// component.
        /// </summary>
        public static T FindChildByName<T>(this Transform target, string _name) where T : Component
        {
            var child = target.FindChildByName(_name);
            if (child != null)
            {
                return child.GetComponent<T>();
            }
            return default(T);
        }

    }

}
