/*
 * Loads audio clips in groups from a text manifest. LoadAsynFest reads the manifest, and Parse
 * files each listed path under its folder. LoadAsynAudios then fetches every file of the requested
 * folders over WWW and stores each clip in DicAudioClips under an ID built by GetAudioID. The
 * manifest has to be loaded before any group, because a group with no manifest entry loads
 * nothing. alreadyLoadList marks groups as started, UnloadAudios drops a group's clips, and
 * ClearAll resets all three collections.
 */
namespace SELBETO
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class AudioLoader : IAudioLoader
    {
        /// <summary>
        /// Prefix put before the manifest path and before every manifest entry to build a request
        /// URL.
        /// </summary>
        public string mFilePath;

        /// <summary>
        /// Loaded clips, keyed by the ID from GetAudioID; clips are added, found and removed only
        /// through that ID.
        /// </summary>
        public Dictionary<string, AudioClip> DicAudioClips
        {
            get;
            set;
        }

        /// <summary>
        /// Manifest contents: the folder part of each entry (the text before its last '/') maps to
        /// the full trimmed entries in that folder, in manifest order.
        /// </summary>
        private Dictionary<string, List<string>> dicAudioPathList = new Dictionary<string, List<string>>();

        /// <summary>
        /// Group keys (root plus requested ID) that have already been started, so a group is not
        /// loaded twice.
        /// </summary>
        private List<string> alreadyLoadList = new List<string>();

        /// <summary>
        /// Prefix joined to each requested group ID to form the manifest folder key, and stripped
        /// from clip paths when building clip IDs.
        /// </summary>
        private string mRootPath;
        public string RootPath
        {
            get
            {
                return mRootPath;
            }
            set
            {
                mRootPath = value;
            }
        }

        public AudioLoader(string _filePath, string _rootPath)
        {
            mFilePath = _filePath;
            mRootPath = _rootPath;
            this.DicAudioClips = new Dictionary<string, AudioClip>();
        }



        public IEnumerator LoadAsynFest(string _path)
        {
            _path = mFilePath + _path;

            _path = NoramlizePath(_path);

            using (WWW www = new WWW(_path))
            {
                yield return www;

                if (www.error == null)
                {
                    // Empty trim arrays make TrimStart and TrimEnd strip whitespace. Lines are
                    // split on '\n' only, so a trailing '\r' stays on each line until Parse trims
                    // the stored entry.
                    string str = www.text.TrimStart(new char[0]).TrimEnd(new char[0]);
                    string[] lstrs = str.Split(new char[] { '\n' });

                    Parse(lstrs);
                }
                else
                {
                    string _error = "music WWW error!! _path {0} error{1}";
                    // A failed request throws, so the coroutine stops and no entries are parsed.
                    throw new System.Exception(string.Format(_error, _path, www.error));
                }
            }

        }

        /// <summary>
        /// Loads the groups one after another, and each group waits for the previous one to finish.
        /// </summary>
        public IEnumerator LoadAsynAudios(params string[] _pathIDs)
        {
            for (int i = 0; i < _pathIDs.Length; i++)
            {
                yield return IELoadAsynAudios(_pathIDs[i]);
            }
        }

        private IEnumerator IELoadAsynAudios(string _pathID)
        {
            // The key must match a manifest folder exactly. For example, root "Sounds/" and ID
            // "UI" give the key "Sounds/UI", which holds entries such as "Sounds/UI/click.wav".
            _pathID = mRootPath + _pathID;

            string topFolderAndFileName = _pathID.Replace('/', '.').Trim();
            Debug.Log("Sound Root Folders: " + _pathID);
            // A group that is already started or finished is skipped, so repeated calls add no
            // duplicate clips.
            if (alreadyLoadList.Contains(_pathID))
            {
                Debug.Log("!!!!! sound is loading: " + _pathID);
                yield break;
            }

            // The group is marked before any download. The mark stays even when the key has no
            // manifest entry or a download later throws, and an exception leaves the clips loaded
            // so far in DicAudioClips.
            alreadyLoadList.Add(_pathID);
            if (dicAudioPathList.ContainsKey(_pathID))
            {
                Debug.Log("Sound Root Folders count " + _pathID);
                List<string> list = dicAudioPathList[_pathID];
                for (int i = 0; i < list.Count; i++)
                {
                    string curPath = list[i];

                    using (WWW www = new WWW(NoramlizePath(mFilePath + curPath)))
                    {
                        yield return www;

                        if (www.error == null)
                        {
                            AudioClip clip = www.GetAudioClip();

                            if (clip == null)
                            {
                                throw new System.Exception("Music clip is Null _path=" + NoramlizePath(curPath));
                            }

                            string clipID = GetAudioID(curPath);

                            try
                            {
                                Debug.Log("Sound Id : " + clipID);
                                // Add throws if the ID already exists, for example when two groups
                                // hold files that map to the same ID. The exception is rethrown
                                // with its text.
                                DicAudioClips.Add(clipID, clip);
                            }
                            catch (System.Exception e)
                            {
                                throw new System.Exception(e.ToString());
                            }
                        }
                        else
                        {
                            throw new System.Exception("music WWW error!! " + www.error.ToString() + " _path = " + NoramlizePath(mFilePath + curPath));
                        }
                    }

                    curPath = null;
                }
                list = null;
            }

        }

        /// <summary>
        /// This also empties the manifest, so LoadAsynFest must run again before any group can
        /// load.
        /// </summary>
        public void ClearAll()
        {
            dicAudioPathList.Clear();
            DicAudioClips.Clear();
            alreadyLoadList.Clear();
            Resources.UnloadUnusedAssets();
        }

        public void UnloadAudios(params string[] _pathID)
        {
            for (int i = 0; i < _pathID.Length; i++)
            {
                InternalUnloadAudios(_pathID[i]);
            }
        }

        private void InternalUnloadAudios(string _pathID)
        {
            _pathID = mRootPath + _pathID;
            string topFolderAndFileName = _pathID.Replace('/', '.').Trim();

            // Groups that were never started are ignored.
            if (!alreadyLoadList.Contains(_pathID))
            {
                return;
            }

            bool b = alreadyLoadList.Remove(_pathID);

            // Clip IDs are rebuilt with GetAudioID from the same manifest entries, so they match
            // the keys used at load time.
            if (dicAudioPathList.ContainsKey(_pathID))
            {
                foreach (string s in dicAudioPathList[_pathID])
                {
                    string curPath = s;
                    string clipID = GetAudioID(curPath);

                    if (DicAudioClips.ContainsKey(clipID))
                    {
                        bool _b = DicAudioClips.Remove(clipID);
                    }
                }
            }

            // Lets Unity free the clip memory that is no longer referenced once the dictionary
            // entries are gone.
            Resources.UnloadUnusedAssets();
        }

        private void Parse(string[] list)
        {
            for (int i = 0; i < list.Length; i++)
            {
                // Each line needs a '/'. Without one, LastIndexOf gives -1 and Substring throws.
                // The key keeps any leading spaces of the line, while the stored entry is trimmed.
                int index = list[i].LastIndexOf('/');
                string str = list[i].Substring(0, index);

                List<string> l;
                if (!dicAudioPathList.ContainsKey(str))
                {
                    l = new List<string>();
                    dicAudioPathList.Add(str, l);
                }
                else
                {
                    l = dicAudioPathList[str];
                }
                l.Add(list[i].Trim());
            }
        }

        /// <summary>
        /// Strips the extension and every occurrence of mRootPath only when the path has a '.' and
        /// contains the root; otherwise the trimmed path is returned whole. For example, root
        /// "Sounds/" and path "Sounds/UI/click.wav" give "UI/click", and an empty root gives
        /// "Sounds/UI/click".
        /// </summary>
        private string GetAudioID(string _path)
        {
            if (_path.Contains("."))
            {
                if (_path.Contains(mRootPath))
                {

                    int index = _path.LastIndexOf(".");
                    string id = _path.Substring(0, index);
                    return (mRootPath.Length > 0 ? id.Replace(mRootPath, "") : id).Trim();
                }

            }

            return _path.Trim();
        }

        private string NoramlizePath(string _path)
        {
            if (!_path.Contains(":"))
            {
                if (!_path.Contains("/"))
                {
                    _path = "/" + _path;
                }
            }
            return _path.Trim();
        }

        /// <summary>
        /// Returns null when no clip has this ID, for example before its group is loaded or after
        /// it is unloaded.
        /// </summary>
        public AudioClip GetAudioClip(string _clipID)
        {
            string key = _clipID;
            if (DicAudioClips.ContainsKey(key))
            {
                return DicAudioClips[key];
            }
            return null;
        }
    }
}
