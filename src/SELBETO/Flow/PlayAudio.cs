/*
 * Two audio action nodes. PlayAudio loads a clip by path and plays it on an AudioSource it adds to
 * the node's object. PlayAudioByEvent plays an assigned clip and sends each AudioEvent's message
 * once playback time reaches its TimePoint. Both start playback in OnEnter; with IsWait they
 * report OnWait while the source plays and Success once it stops, and without IsWait they succeed
 * on the first run. OnStop halts the source and marks Success, and AudioEvent holds the time, area
 * code and message for one event.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 播放一段音频
    /// </summary>
    [NodeClass("PlayAudio", NodeClassAttribute.NodeType.Leaf)]
    public class PlayAudio : ActionNode
    {
        [NodeParameter("ClipPath")]
        public string ClipPath;

        [HideInInspector]
        public AudioClip Clip;

        AudioSource AudioS;

        private string mLogContent;

        protected override void Awake()
        {
            base.Awake();
            // The clip is resolved once at Awake from ClipPath; a failed load only logs a warning
            // and leaves the source without a clip.
            Clip = NodeUtil.GetAudioClip(ClipPath);
            // AudioS is a private, unserialized field, so it is null at this point and a new
            // AudioSource is added; playOnAwake is turned off so the clip plays only when OnEnter
            // starts it.
            if (AudioS == null)
            {
                AudioS = gameObject.AddComponent<AudioSource>();
                AudioS.playOnAwake = false;
            }
            if (Clip != null)
            {
                AudioS.clip = Clip;
            }
            else
            {
                Debug.LogWarning("[PlayAudio]：没有提取到音频对象！");
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();
            if (AudioS == null)
            {
                Debug.LogError("[PlayAudio]：没有音频组件！");
            }
            // PlayDelayed(0) starts playback from the beginning immediately.
            AudioS.PlayDelayed(0);
        }

        public override NodeState OnRun()
        {
            if (IsWait == false)
            {
                nodeState = NodeState.Success;
            }
            else
            {
                if (AudioS.isPlaying)
                {
                    nodeState = NodeState.OnWait;//暂停
                }
                else
                {
                    nodeState = NodeState.Success;
                }
            }
            return nodeState;
        }
        public override void OnStop()
        {
            base.OnStop();
            if (AudioS != null)
            {
                AudioS.Stop();
            }
            nodeState = NodeState.Success;
        }
    }

    /// <summary>
    /// 音频事件子类
    /// </summary>
    [System.Serializable]
    public class AudioEvent
    {
        /// <summary>
        /// 事件触发时间
        /// </summary>
        public float TimePoint;

        /// <summary>
        /// 区域码
        /// </summary>
        public int AreaCode;

        /// <summary>
        /// 消息码
        /// </summary>
        public string MessageCode;

        /// <summary>
        /// 信息码
        /// </summary>
        public string MessageValue;

        [HideInInspector]
        public bool State;
    }

    /// <summary>
    /// 播放一端音频过程中，按时间顺序触发事件
    /// </summary>
    public class PlayAudioByEvent : ActionNode
    {
        [NodeParameter("ClipPath")]

        public string ClipPath;

        /// <summary>
        /// 音频剪辑
        /// </summary>
        public AudioClip Clip;

        AudioSource AudioS;

        /// <summary>
        /// 音频事件列表
        /// </summary>
        [SerializeField]
        public AudioEvent[] AudioEventList;

        [NodeParameter("AudioEventListValue")]
        private string AudioEventListValue;

        private string mLogContent;

        protected override void Awake()
        {
            base.Awake();
            // Unlike PlayAudio, this reuses an AudioSource already on the object before adding a
            // new one.
            if (AudioS == null)
            {
                AudioS = gameObject.GetComponent<AudioSource>();
            }
            if (AudioS == null)
            {
                AudioS = gameObject.AddComponent<AudioSource>();
                AudioS.playOnAwake = false;
            }
            // The clip comes from the serialized Clip field; this Awake does not load anything
            // from ClipPath.
            if (Clip != null)
            {
                AudioS.clip = Clip;
            }
            else
            {
                Debug.LogWarning("[PlayAudio]：没有提取到音频对象！");
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();
            if (AudioS == null)
            {
                Debug.LogError("[PlayAudio]：没有音频组件！");
            }
            // Resetting the cursor on each entry lets the event list fire again from its start
            // when the node is replayed.
            eventNumber = 0;
            AudioS.PlayDelayed(0);
        }
        /// <summary>
        /// 事件序号
        /// </summary>
        private int eventNumber = 0;
        public override NodeState OnRun()
        {
            TriggerEvent();
            if (IsWait == false)
            {
                nodeState = NodeState.Success;
            }
            else
            {
                if (AudioS.isPlaying)
                {
                    nodeState = NodeState.OnWait;//暂停
                }
                else
                {
                    nodeState = NodeState.Success;
                }
            }
            return nodeState;
        }
        public override void OnStop()
        {
            base.OnStop();
            if (AudioS != null)
            {
                AudioS.Stop();
            }
            nodeState = NodeState.Success;
        }
        /// <summary>
        /// 触发事件
        /// </summary>
        private void TriggerEvent()
        {
            // eventNumber is a cursor into AudioEventList, so the list must be in ascending
            // TimePoint order. At most one event fires per OnRun call, and a later event waits
            // until every earlier one has fired. Example: with TimePoints 1.0 and 1.2 and
            // AudioS.time at 1.5, the first message is sent on this tick and the second on the
            // next.
            if (eventNumber < AudioEventList.Length)
            {
                AudioEvent item = AudioEventList[eventNumber];
                if (AudioS.time >= item.TimePoint)
                {
                    MonoSingleton<NodeManager>.Instance.SendMessage(item.AreaCode, item.MessageCode, item.MessageValue);
                    eventNumber += 1;
                }
            }
        }
    }
}
