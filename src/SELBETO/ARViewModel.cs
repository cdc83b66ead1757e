/*
 * Bindable AR state: ARMgr.ARStart sets IsARLoading to true and ARMgr resets ARTrackered to false,
 * plus Vector3 and float callbacks for tracking updates.
 */
using System;
using UnityEngine;

namespace SELBETO
{
    public class ARViewModel : ViewModelBase
    {

        public BindableProperty<bool> IsARLoading = new BindableProperty<bool>();
        public BindableProperty<bool> ARTrackered = new BindableProperty<bool>();

        public Action<Vector3> ARTrackPosition;
        public Action<Vector3> ARTrackQuaternion;
        public Action<float> ARTrackScale;

        public Action<float> ARTrackerDelayUpdate;
    }
}
