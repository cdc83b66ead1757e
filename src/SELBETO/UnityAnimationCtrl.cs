/*
 * Drives the Animation found on this object or its children from an AnimationViewModel. While
 * enabled, it follows the view model's play, pause, stop, clip-name and seek-value notifications,
 * and each frame it writes the playing flag and the normalized playback position back to the view
 * model. Pausing and seeking set the state's speed to 0 instead of stopping it, so time can be set
 * on a frozen state. Stop rewinds to time 0, samples that pose, disables the state and resets the
 * seek value.
 */
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;
using UnityEngine;

namespace SELBETO
{

public class UnityAnimationCtrl : MonoBehaviour, IModelAnimation
{
    private AnimationViewModel animVM;
    private Transform trans;
    private Animation anim;
    private bool mIsPlaying = false;
    public bool IsPlaying
    {
        get
        {
            return mIsPlaying;
        }
    }
    private AnimationState animState;
    private float animStateLength;

    private string animName;
    private bool isSeek = false;
    void Awake()
    {
        animVM = SELBETO.ViewModelBinder.Get<AnimationViewModel>();
        trans = transform;
        anim = trans.GetComponentInChildren<Animation>();
        if (animVM != null)
        {
            if (anim != null)
            {
                animVM.IsAnimationPlay.Value = anim.playAutomatically;
                // The default clip supplies the initial animName and animState.
                animName = anim.clip.name;
                animState = anim[anim.clip.name];
            }
        }
    }
    private void OnEnable()
    {
        animVM.OnSetAnimClipName += SetAnimClip;
        animVM.Bind<float>("AnimSeekValue", OnSeek);
        animVM.Play += Play;
        animVM.Stop += Stop;
        animVM.Pause += Pause;
        // Each enable resets the model to the first frame of the current clip.
        Stop();
    }

    private void OnDisable()
    {
        animVM.Play -= Play;
        animVM.Pause -= Pause;
        animVM.Stop -= Stop;


        animVM.UnBind<float>("AnimSeekValue", OnSeek);
        animVM.OnSetAnimClipName -= SetAnimClip;
    }
    private void OnDestroy()
    {
        animVM.Play -= Play;
        animVM.Pause -= Pause;
        animVM.Stop -= Stop;


        animVM.UnBind<float>("AnimSeekValue", OnSeek);
        animVM.OnSetAnimClipName -= SetAnimClip;
    }
    private void OnSeek( float _old, float _new)
    {
        if (animState==null)
        {
            return;
        }
        animState.speed = 0;
        Seek(_new);
    }
    public void Pause()
    {
        if (animState == null)
        {
            return;
        }
        animState.speed = 0;
        animVM.IsAnimationPlay.Value = false;
    }
    public void Stop()
    {
        if (animState == null)
        {
            return;
        }
        // The state is started first so that setting time 0 and sampling apply that pose
        // immediately; disabling the state afterward keeps it from advancing.
        bool b = anim.Play(animName);
        animState.time = 0;
        anim.Sample();
        animState.enabled = false;
        Debug.Log("Stop---"+animName);
        animVM.IsAnimationPlay.Value = false;
        animVM.AnimSeekValue.Value = 0;
    }
    public void Play()
    {
        Play(animName);
    }
    public void Seek(float _value)
    {
        if (anim != null)
        {
            if (!anim.isPlaying)
            {
                // Starting an idle Animation activates the state so the time assigned below takes
                // effect, while speed 0 holds it there.
                anim.Play();
            }
        }
        if (animState == null)
        {
            return;
        }
        animState.speed = 0;
        // The value is normalized. For example, 0.5 on a 4 s clip gives a time of 2 s.
        // The length is read from the current state, so a seek before any play still lands in place.
        animState.time = _value * animState.length;

    }
    public void Play(string _animName)
    {
        animState = anim[_animName];

        // An unknown clip name leaves animState null, and Pause, Stop, Seek and OnSeek then return
        // early.
        if (animState == null)
        {
            return;
        }
        animState.speed = 1;
        animStateLength = animState.length;
        anim.Play(_animName);
        animVM.IsAnimationPlay.Value = true;
        animName = _animName;
    }
    private void Update()
    {
        if (animState != null)
        {
            if (animVM.IsAnimationPlay.Value)
            {
                // On a looping clip, time keeps growing past the length, so the modulo wraps it;
                // for example, 9 s on a 4 s clip gives 1 s, which is a seek value of 0.25.
                float t = animState.time % animState.length;
                animVM.AnimSeekValue.Value = t / (animState.length);
            }
        }
        if (anim != null)
        {
            // When the Animation stops by itself, the playing flag is cleared so the view model
            // matches.
            if (!anim.isPlaying)
            {
                if (animVM.IsAnimationPlay.Value)
                {
                    animVM.IsAnimationPlay.Value = false;
                }
            }
        }
    }

    #region 动画帧的另外的一种方法
    /// <summary>
    /// 设置动画帧
    /// </summary>
    /// <param name="_frame">帧数</param>
    public void SeekFrame(float _frame)
    {
        if (animState == null)
        {
            return;
        }

        // The frame number becomes seconds; for example, frame 60 at 30 frames per second is 2 s.
        animState.time = _frame / Constant.ANIMATION_FRAMERATE;
        Play();

    }
    #endregion

    public void SetAnimClip(string _new)
    {
        if (string.IsNullOrEmpty(_new))
        {
            return;
        }
        // Null or empty names are ignored; otherwise the named clip becomes current and starts
        // playing.
        animName = _new;
        Play(animName);
    }
}

}
