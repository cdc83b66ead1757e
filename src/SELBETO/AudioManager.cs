/*
 * Plays one background-music track and pooled one-shot sound effects on AudioSource components
 * added to this object, fetching clips through the AudioLoader property. Initial must run first,
 * because it creates the music source and restores saved volumes. PlaySound moves a source from
 * the idle list to the in-use list, maps the clip ID to it and starts a coroutine that waits for
 * playback to end. That coroutine, or StopAudio, then returns the source to the idle list, and
 * sources beyond poolCount are destroyed. Volumes are kept in PlayerPrefs, and Clear tears down
 * the sound pool but leaves the music source and registered paths alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace SELBETO
{
    public class AudioManager : MonoSingleton<AudioManager>, IAudioManager
    {
        /// <summary>
        /// Must be assigned before any clip is fetched, because GetAudioClip, the preload methods
        /// and the load methods all dereference it.
        /// </summary>
        public IAudioLoader AudioLoader { get; set; }

        /// <summary>音乐播放</summary>
        AudioSource musicAudioSource;

        /// <summary>音频字典</summary>
        Dictionary<string, string> assetPathDict = new Dictionary<string, string>();

        /// <summary>闲置声音音频组件列表</summary>
        List<AudioSource> unusedSoundAudioSourceList = new List<AudioSource>();

        /// <summary>正在使用的声音音频组件列表</summary>
        List<AudioSource> usedSoundAudioSourceList = new List<AudioSource>();

        /// <summary>正在使用的音效资源</summary>
        Dictionary<string, AudioSource> usingAudioSourceDict = new Dictionary<string, AudioSource>();

        /// <summary>正在播放音效的协程</summary>
        Dictionary<AudioSource, IEnumerator> playingAuidoIEnumDict = new Dictionary<AudioSource, IEnumerator>();

        /// <summary>
        /// Cached volumes: newly created sound sources get soundVolume, and each new music track
        /// starts at musicVolume.
        /// </summary>
        float musicVolume = 1.0f;
        float soundVolume = 1.0f;
        /// <summary>
        /// PlayerPrefs keys under which the two volumes are saved between sessions.
        /// </summary>
        string musicVolumePrefs = "MusicVolumeValue";
        string soundVolumePrefs = "SoundVolumeValue";
        /// <summary>
        /// Largest number of idle sound sources kept; UsedToUnused destroys any returned source
        /// once the idle list already holds this many.
        /// </summary>
        int poolCount = 5;

        /// <summary>
        /// Adds the music AudioSource, so it must be called once before PlayBGMusic or
        /// SetBGMusicVolume. Saved volumes go through the setters, which also write them straight
        /// back to PlayerPrefs; the sound pool is still empty at this point, so only soundVolume
        /// itself changes.
        /// </summary>
        public void Initial(string _clipBundlePath, int _poolCount = 5)
        {
            musicAudioSource = gameObject.AddComponent<AudioSource>();
            if (PlayerPrefs.HasKey(musicVolumePrefs))
            {
                musicVolume = PlayerPrefs.GetFloat(musicVolumePrefs);
                SetBGMusicVolume(musicVolume);
            }
            if (PlayerPrefs.HasKey(soundVolumePrefs))
            {
                soundVolume = PlayerPrefs.GetFloat(soundVolumePrefs);
                SetSoundVolume(soundVolume);
            }
            poolCount = _poolCount;
        }

        /// <summary>
        /// Stops every coroutine on this component, including the WaitPlayEnd waits, so their
        /// completion callbacks never run; pooled sources are destroyed rather than recycled.
        /// </summary>
        public void Clear()
        {
            StopAllCoroutines();

            foreach (var item in unusedSoundAudioSourceList)
            {
                Destroy(item);
            }
            unusedSoundAudioSourceList.Clear();

            foreach (var item in usedSoundAudioSourceList)
            {
                item.Stop();
                Destroy(item);
            }
            usedSoundAudioSourceList.Clear();

            using (Dictionary<AudioSource, IEnumerator>.Enumerator iter = playingAuidoIEnumDict.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var current = iter.Current;
                    StopCoroutine(current.Value);
                }
            }
            playingAuidoIEnumDict.Clear();


            usingAudioSourceDict.Clear();
        }

        /// <summary>
        /// Keeps the first path registered for an ID; a second registration only logs a warning and
        /// does not replace it.
        /// </summary>
        public void AddClipPath(string _clipID, string _audio)
        {
            if (assetPathDict.ContainsKey(_clipID))
            {
                Debug.LogWarning("重复注册/替换音源" + _clipID);
                return;
            }
            assetPathDict.Add(_clipID, _audio);
        }

        /// <summary>
        /// An unknown ID only logs a warning.
        /// </summary>
        public void RemoveClipPath(string _clipID)
        {
            if (!assetPathDict.ContainsKey(_clipID))
            {
                Debug.LogWarning("音源 " + _clipID + " 未注册");
                return;
            }
            bool r = assetPathDict.Remove(_clipID);
        }

        /// <summary>
        /// Fades the current music volume to 0 over one second with DOTween, and only when that
        /// fade completes swaps in the new clip, applies loop and starts it at musicVolume. If it
        /// is called again during the fade, each call's completion sets its own clip, so the last
        /// one to finish is the one that plays.
        /// </summary>
        public void PlayBGMusic(string _clipID, bool loop = true)
        {
            DOTween.To(() => musicAudioSource.volume, (value) =>
            {
                musicAudioSource.volume = value;
            }, 0, 1.0f).OnComplete(() =>
            {
                musicAudioSource.clip = GetAudioClip(_clipID);
                // Asks Unity to load the clip's sample data before Play is called.
                var isLoaded = musicAudioSource.clip.LoadAudioData();

                musicAudioSource.loop = loop;
                musicAudioSource.volume = musicVolume;
                musicAudioSource.Play();

                DOTween.To(() => musicAudioSource.volume, (value) =>
                {
                    musicAudioSource.volume = value;
                }, musicVolume, 1.0f);
            });
        }

        /// <summary>
        /// Returns the AudioSource now playing the clip. A clip ID maps to the most recent source
        /// started for it, so playing the same ID twice overlaps the sounds, but
        /// GetUsingAudioSource and StopAudio reach only the newer one.
        /// </summary>
        public AudioSource PlaySound(string _clipID, Action action = null)
        {
            AudioSource audioSource = null;
            // Reused sources keep the volume and loop settings they already have; only freshly
            // created ones get soundVolume and loop = false in the branch below.
            if (unusedSoundAudioSourceList.Count > 0)
            {
                audioSource = UnusedToUsed();

                if (usingAudioSourceDict.ContainsKey(_clipID))
                {
                    usingAudioSourceDict[_clipID] = audioSource;
                }
                else
                {
                    usingAudioSourceDict.Add(_clipID, audioSource);
                }

                audioSource.clip = GetAudioClip(_clipID);
                var isLoaded = audioSource.clip.LoadAudioData();

                audioSource.Play();
                // The enumerator object is stored so that StopAudio can stop this exact coroutine
                // with StopCoroutine.
                var iep = WaitPlayEnd(audioSource, action);
                if (!playingAuidoIEnumDict.ContainsKey(audioSource))
                {
                    playingAuidoIEnumDict.Add(audioSource, iep);
                }
                Coroutine routine = StartCoroutine(iep);
            }
            else
            {
                // The idle list is empty here, so AddAudioSource creates a component and puts it
                // in the idle list, and UnusedToUsed immediately moves it to the in-use list.
                AddAudioSource();
                audioSource = UnusedToUsed();
                if (usingAudioSourceDict.ContainsKey(_clipID))
                {
                    usingAudioSourceDict[_clipID] = audioSource;
                }
                else
                {
                    usingAudioSourceDict.Add(_clipID, audioSource);
                }

                audioSource.clip = GetAudioClip(_clipID);
                var isLoaded = audioSource.clip.LoadAudioData();

                audioSource.volume = soundVolume;
                audioSource.loop = false;
                audioSource.Play();
                var iep = WaitPlayEnd(audioSource, action);
                if (!playingAuidoIEnumDict.ContainsKey(audioSource))
                {
                    playingAuidoIEnumDict.Add(audioSource, iep);
                }
                StartCoroutine(iep);
            }

            return audioSource;
        }

        /// <summary>
        /// WaitUntil polls once per frame, so the source is recycled on the first frame that
        /// isPlaying is false. The callback runs before the coroutine's own entry is removed from
        /// playingAuidoIEnumDict.
        /// </summary>
        IEnumerator WaitPlayEnd(AudioSource audioSource, Action action)
        {
            yield return new WaitUntil(() => !audioSource.isPlaying);
            // Source is recycled before the callback runs, so the callback must not rely on it
            // still holding this clip; the clip IDs that point at it are dropped.
            UsedToUnused(audioSource);
            // Copies the keys first, because removing entries while enumerating a Dictionary's
            // Keys throws.
            foreach (var clipID in new List<string>(usingAudioSourceDict.Keys))
                if (usingAudioSourceDict[clipID] == audioSource) usingAudioSourceDict.Remove(clipID);
            if (null != action)
            {
                action();
            }
            if (playingAuidoIEnumDict.ContainsKey(audioSource))
            {
                bool r = playingAuidoIEnumDict.Remove(audioSource);
            }
        }

        /// <summary>
        /// Does nothing for an ID with no playing source. If the source's waiting coroutine is
        /// recorded, that coroutine is stopped too, so the callback given to PlaySound does not
        /// run.
        /// </summary>
        public void StopAudio(string _clipID)
        {
            AudioSource audioSource = null;
            if (usingAudioSourceDict.ContainsKey(_clipID))
            {
                audioSource = usingAudioSourceDict[_clipID];
                audioSource.Stop();
                if (playingAuidoIEnumDict.ContainsKey(audioSource))
                {
                    StopCoroutine(playingAuidoIEnumDict[audioSource]);
                    bool r = playingAuidoIEnumDict.Remove(audioSource);
                    // The stopped coroutine can no longer return the source to the pool, so it is
                    // returned here.
                    UsedToUnused(audioSource);
                }
                usingAudioSourceDict.Remove(_clipID);
            }
        }

        /// <summary>
        /// 获取正在使用的AudioSource
        /// </summary>
        /// <param name="_audioClip"></param>
        /// <returns></returns>
        public AudioSource GetUsingAudioSource(string _audioClip)
        {
            if (usingAudioSourceDict.ContainsKey(_audioClip))
            {
                return usingAudioSourceDict[_audioClip];
            }
            return null;
        }

        /// <summary>
        /// Trims surrounding whitespace before the lookup, so " click " and "click" name the same
        /// clip. A missing ID is logged, but the loader is still asked for it.
        /// </summary>
        public AudioClip GetAudioClip(string _clipID)
        {
            Debug.Log(_clipID);
            if (!this.AudioLoader.DicAudioClips.ContainsKey(_clipID.Trim()))
            {
                Debug.Log("音效加载错误：" + _clipID.Trim());
            }
            return this.AudioLoader.GetAudioClip(_clipID.Trim());
        }

        /// <summary>
        /// PlaySound calls this only when the idle list is empty, so the first branch does not run
        /// there. The new component goes into the idle list and is returned without being marked as
        /// in use.
        /// </summary>
        AudioSource AddAudioSource()
        {
            if (unusedSoundAudioSourceList.Count > 0)
            {
                return UnusedToUsed();
            }
            else
            {
                AudioSource audioSource = gameObject.AddComponent<AudioSource>();
                unusedSoundAudioSourceList.Add(audioSource);
                return audioSource;
            }
        }

        /// <summary>
        /// Takes the oldest idle source from the front of the list. It throws
        /// ArgumentOutOfRangeException when the idle list is empty, so callers check or fill the
        /// list first.
        /// </summary>
        AudioSource UnusedToUsed()
        {
            AudioSource audioSource = unusedSoundAudioSourceList[0];
            unusedSoundAudioSourceList.RemoveAt(0);
            usedSoundAudioSourceList.Add(audioSource);

            return audioSource;
        }

        /// <summary>
        /// Returns a finished source to the idle list, or destroys the component when the idle list
        /// already holds poolCount sources. For example, with poolCount 5 and five idle sources, a
        /// sixth returned source is destroyed. The Contains check keeps a source from being listed
        /// twice.
        /// </summary>
        void UsedToUnused(AudioSource audioSource)
        {
            if (usedSoundAudioSourceList.Contains(audioSource))
            {
                usedSoundAudioSourceList.Remove(audioSource);
            }
            if (unusedSoundAudioSourceList.Count >= poolCount)
            {
                Destroy(audioSource);
                return;
            }
            if (null != audioSource)
            {
                if (!unusedSoundAudioSourceList.Contains(audioSource))
                {
                    unusedSoundAudioSourceList.Add(audioSource);
                }
            }
        }

        /// <summary>
        /// 设置背景音乐的音量
        /// </summary>
        /// <param name="volume"></param>
        public void SetBGMusicVolume(float volume)
        {
            // A running DOTween fade from PlayBGMusic keeps overwriting the source volume each
            // frame until it ends.
            musicVolume = volume;
            musicAudioSource.volume = volume;
            PlayerPrefs.SetFloat(musicVolumePrefs, volume);
        }

        /// <summary>
        /// 设置特效声音的音量
        /// </summary>
        /// <param name="volume"></param>
        public void SetSoundVolume(float volume)
        {
            soundVolume = volume;
            // Updates idle and in-use sources alike, so effects that are already playing change
            // volume immediately.
            for (int i = 0; i < unusedSoundAudioSourceList.Count; i += 1)
                unusedSoundAudioSourceList[i].volume = volume;
            for (int i = 0; i < usedSoundAudioSourceList.Count; i += 1)
                usedSoundAudioSourceList[i].volume = volume;
            PlayerPrefs.SetFloat(soundVolumePrefs, volume);

        }

        /// <summary>预加载</summary>
        public void PreloadAudioClip(params string[] _audioPath)
        {
            // Only fetches each clip through GetAudioClip, which logs IDs missing from the
            // loader's dictionary; the clips are not kept here.
            for (int i = 0; i < _audioPath.Length; i += 1)
            {
                AudioClip clip = GetAudioClip(_audioPath[i]);
            }
        }

        /// <summary>预加载音源</summary>
        /// <param name="_path">包括绝对路径和绝对名称</param>
        public IEnumerator IEPreload(string[] _path, Action<float> _p = null, Action _c = null)
        {
            // Each entry is expected as "name|..." split on '|'.
            for (int i = 0; i < _path.Length; i += 1)
            {
                // 分割路径中的绝对名称
                string[] names = _path[i].Split('|');
                // 判断，没有被预加载：1、clips中不存在；
                if (!AudioLoader.DicAudioClips.ContainsKey(names[0].Trim()))
                {
                    // 注意路径拼接：绝对路径+绝对名称
                    string path = PathUtil.GetStreamingAssetsPath() + "/audios" + _path[i];
                    // The load URL joins the StreamingAssets path, "/audios" and the whole entry,
                    // including any text after '|', while the dictionary key is only the trimmed
                    // text before the first '|'.
                    WWW www = new WWW("file://" + path.Trim());
                    // Suspends the coroutine until the file read finishes.
                    yield return www;
                    if (null == www.error)
                    {
                        AudioClip clip = www.GetAudioClip();
                        if (null != clip)
                        {
                            AudioLoader.DicAudioClips.Add(names[0].Trim(), clip);
                        }
                        // Progress is reported per loaded entry; completion once, after the loop.
                        if (null != _p)
                        {
                            // Entries that are skipped because they are already loaded, or that
                            // fail to load, report no progress. With four entries, loading index 1
                            // reports (1+1)/4 = 0.5, and the reported value may never reach 1.
                            _p((i + 1f) / _path.Length);
                        }
                    }
                    else
                    {
                        // A failed entry is logged and skipped; the loop continues and the
                        // completion callback still runs.
                        Debug.LogErrorFormat("音效加载错误！{0}", names[0]);
                    }
                    www = null;
                }
            }
            if (null != _c)
            {
                _c();
            }
        }

        public IEnumerator LoadAsynAudioFest(string _path)
        {
            // Yielding the loader's enumerator makes the caller's coroutine wait until it
            // finishes.
            yield return AudioLoader.LoadAsynFest(_path);
        }

        public IEnumerator LoadAsynAudios(params string[] _pathIDs)
        {
            yield return AudioLoader.LoadAsynAudios(_pathIDs);
        }

        /// <summary>
        /// 清空缓存音效资源
        /// </summary>
        /// <param name="_pathID"></param>
        public void ClearAudios(string _pathID)
        {
            AudioLoader.UnloadAudios(_pathID);
        }
    }
}
