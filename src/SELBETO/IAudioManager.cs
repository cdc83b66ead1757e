/*
 * Exposes the audio loader as a read-write property that callers can replace.
 */
namespace SELBETO
{
    /// <summary>
    /// 音效管理接口
    /// </summary>
    public interface IAudioManager
    {
        IAudioLoader AudioLoader { get; set; }
    }
}
