using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 音效加载接口: clips are kept by id in DicAudioClips.
    /// </summary>
    public interface IAudioLoader
    {
        Dictionary<string, AudioClip> DicAudioClips { get; }

        IEnumerator LoadAsynFest(string _path);

        IEnumerator LoadAsynAudios(params string[] _pathIDs);

        void UnloadAudios(params string[] _pathID);

        AudioClip GetAudioClip(string _clipID);
    }
}
