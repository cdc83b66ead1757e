// Stand-in for UnityEngine.AudioClip and AudioSource: there is no sound device, so a clip has no length
// and a source never reads as playing; clip, volume, loop and the other settings are kept.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public float length => 0f;

        public bool LoadAudioData() => true;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }

        // Nothing plays, so a played clip is over at once.
        public bool isPlaying => false;

        public void Play() { time = 0f; }
        public void PlayDelayed(float delay) { time = 0f; }
        public void Stop() { time = 0f; }
    }
}
