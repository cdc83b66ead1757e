/*
 * Registers services in Awake after the base install: the audio manager and loader only when
 * audioAssetInstall is set, an image operation every time, and a video hook that does nothing
 * here.
 */
using SELBETO;
public class GameInstall : GameInstallBase
{
    public bool audioAssetInstall;
    public bool avideoAssetInstall;

    protected override void Awake()
    {
        base.Awake();
        InstallAudio();
        InstallImageOperation();
        InstallVideoController();
    }
  
    protected virtual void InstallAudio()
    {
        if (audioAssetInstall)
        {
            SimpleContext.Regist<IAudioManager>(MonoSingleton<AudioManager>.Instance);
            // The manager is initialised before the loader is registered and attached to it.
            MonoSingleton<AudioManager>.Instance.Initial(AUDIO_ROOT_PATH);
            SimpleContext.Regist<IAudioLoader>(new AudioLoader(PathUtil.GetStreamingAssetsPath(), AUDIO_ROOT_PATH));
            (SimpleContext.Get<IAudioManager>()).AudioLoader = SimpleContext.Get<IAudioLoader>();
        }
        // GameRoot.Start reads this flag to decide whether to wait for the audio list.
        GameRoot.audioLoad = audioAssetInstall;
    }

    protected virtual void InstallImageOperation()
    {
        SimpleContext.Regist<IImageOperation>(new ImageOperation());
    }

    protected virtual void InstallVideoController()
    {
        if (avideoAssetInstall)
        {
        }
    }
}
