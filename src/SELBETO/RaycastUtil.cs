/*
 * Tracks one ray across repeated calls, typically once per frame, and raises enter, stay and exit
 * events from the change between this call's hit and the previous one. Both UpdateRaycast
 * overloads share the isEnter, isExit and lastCollider state and the stored hit, so they can be
 * mixed on one instance. Stay is raised on each call that hits. Enter is raised on the step from
 * no hit to a hit. Exit is raised when the hit collider changes or when a miss follows a hit.
 */
using UnityEngine;

namespace SELBETO
{
    public class RaycastUtil
    {

        public delegate void RaycastEvent(Collider collider);
        /// <summary>
        /// 射线碰撞到时调用
        /// </summary>
        public event RaycastEvent OnRaycastEnter;
        /// <summary>
        /// 射线离开时调用
        /// </summary>
        public event RaycastEvent OnRaycastExit;
        /// <summary>
        /// 射线覆盖时调用
        /// </summary>
        public event RaycastEvent OnRaycastStay;


        LayerMask LayerMask;
        RaycastHit mHit;

        bool isEnter;
        bool isExit;

        Collider lastCollider;

        /// <summary>
        /// RaycastHit is a struct, so this returns a copy of the result stored by the latest
        /// UpdateRaycast call.
        /// </summary>
        public RaycastHit Hit { get => mHit; }

        [System.Obsolete]
        public RaycastHit GetHit()
        {
            return mHit;
        }

        /// <summary>
        /// The default layer mask 1 selects only layer 0.
        /// </summary>
        public void UpdateRaycast(Vector3 _origin, Vector3 _direction, float _distance = 100f, int _layerMask = 1)
        {
            if (Physics.Raycast(_origin, _direction, out mHit, _distance, _layerMask))
            {
                // isEnter stays true while consecutive calls hit, so Enter fires only on the first
                // hit after a miss or after construction.
                if (!isEnter)
                {
                    isEnter = true;
                    isExit = false;
                    if (OnRaycastEnter != null)
                        OnRaycastEnter(mHit.collider);
                }
                if (OnRaycastStay != null)
                {
                    OnRaycastStay(mHit.collider);
                }
                //当碰触对象发生变化的时候执行Exit事件
                if (mHit.collider != lastCollider)
                {
                    // Stay for the new collider has already fired, so on a switch the order is
                    // Stay(new) and then Exit(old).
                    if (lastCollider != null)
                    {
                        isEnter = true;
                        isExit = false;
                        if (OnRaycastExit != null)
                            OnRaycastExit(lastCollider);
                        lastCollider = null;
                    }
                }
                lastCollider = mHit.collider;

            }
            else
            {
                if (lastCollider != mHit.collider)
                {
                    // Exit fires with the collider hit on the previous call. lastCollider is then
                    // cleared, so further misses raise nothing.
                    if( ! isExit )
                    {
                        isExit = true;
                        isEnter = false;
                        if (OnRaycastExit != null)
                            OnRaycastExit(lastCollider);
                        lastCollider = null;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same tracking as the overload above, but takes the ray as a Ray and returns
        /// whether it hit.
        /// </summary>
        public bool UpdateRaycast(Ray ray, float _distance = 100f, int _layerMask = 1)
        {
            if (Physics.Raycast(ray, out mHit, _distance, _layerMask))
            {
                if (!isEnter)
                {
                    isEnter = true;
                    isExit = false;
                    if (OnRaycastEnter != null)
                        OnRaycastEnter(mHit.collider);
                }
                if (OnRaycastStay != null)
                {
                    OnRaycastStay(mHit.collider);
                }

                if (mHit.collider != lastCollider && lastCollider != null)
                {
                    isEnter = true;
                    isExit = false;
                    if (OnRaycastExit != null)
                        OnRaycastExit(lastCollider);
                    lastCollider = null;
                }
                lastCollider = mHit.collider;
                return true;
            }
            else
            {
                if (lastCollider != mHit.collider)
                {
                    if( ! isExit )
                    {
                        isExit = true;
                        isEnter = false;
                        if (OnRaycastExit != null)
                            OnRaycastExit(lastCollider);
                        lastCollider = null;
                    }
                }
            }
            return false;
        }
    }

}
