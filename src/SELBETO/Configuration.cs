/*
 * Loads a two-level key/value configuration from a file under the application data folder and
 * serves lookups from it. LoadConfig starts a WWW request, and polling IsDone completes it. Once
 * the request finishes, ConfigReader parses its bytes into the shared dictionary and the request
 * is dropped. Lookups made before IsDone returns true see the empty dictionary and get the
 * fallback values. Writes go through ConfigWriter to the path recorded by LoadConfig, so
 * LoadConfig must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace SELBETO
{
    public class Configuration : MonoSingleton<Configuration>
    {

        static WWW www;
        
        public static string path;
        static Boolean isDone = false;
        protected static Dictionary<string, Dictionary<string, string>> mDictionary = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// This is polled, not awaited. The first read after the request finishes does the parsing,
        /// and later reads return the cached flag.
        /// </summary>
        public static bool IsDone
        {
            get
            {
                if (www != null)
                {
                    if (www.isDone)
                    {
                        Load(www.bytes);
                        isDone = true;
                        return isDone;
                    }
                }
                return isDone;
            }
        }

        /// <summary>
        /// path is updated on every call, but a new request starts only when no load has finished
        /// and none is pending.
        /// </summary>
        public static void LoadConfig(string configPath)
        {
            path = Application.dataPath + "/" + configPath;
            if(isDone)
            {
                return;
            }
            if(www==null)
            {
                www = new WWW("file://" + Application.dataPath + "/" + configPath);
            }
        }
        
        static void Load(byte[] bytes)
        {
            if(isDone)
            {
                return;
            }
            ConfigReader reader = new ConfigReader(bytes);
            mDictionary = reader.ReadDictionary();
            www = null;
        }

        /// <summary>
        /// A missing section or key returns the text "mainKey.subKey" instead of null; for example,
        /// Get("ui","title") with no ui section yields "ui.title".
        /// </summary>
        public static string Get(string mainKey, string subKey)
        {
            if (mDictionary.ContainsKey(mainKey))
            {
                if (mDictionary[mainKey].ContainsKey(subKey))
                {
                    return mDictionary[mainKey][subKey];
                }
            }
            return mainKey + "." + subKey;
        }

        public static Dictionary<string, string> Get(string mainKey)
        {
            if (mDictionary.ContainsKey(mainKey))
            {
                return mDictionary[mainKey];
            }
            return null;
        }

        /// <summary>
        /// Missing or unparsable values, including the "main.sub" fallback text, give 0 because
        /// TryParse leaves result at 0 on failure.
        /// </summary>
        public static int GetInt(string mainKey, string subKey)
        {
            int result;
            Int32.TryParse(Get(mainKey, subKey), out result);
            return result;
        }

        public static float GetFloat(string mainKey, string subKey)
        {
            float result;
            float.TryParse(Get(mainKey, subKey), out result);
            return result;
        }

        public static int GetChildCount(string mainKey)
        {
            if(mDictionary.ContainsKey(mainKey))
            {
                return mDictionary[mainKey].Count;
            }
            return 0;
        }

        /// <summary>
        /// Strips one leading quote, then one trailing carriage return, then one trailing quote, so
        /// "\"abc\"\r" becomes abc.
        /// </summary>
        public static string GetContent(string mainKey, string subKey)
        {
            string value = Get(mainKey, subKey);
            if (value.StartsWith("\""))
            {
                value = value.Substring(1, value.Length - 1);
            }
            if (value.EndsWith("\r"))
            {
                value = value.Substring(0, value.Length - 1);
            }
            if (value.EndsWith("\""))
            {
                value = value.Substring(0, value.Length - 1);
            }
            return value;
        }
        

        public static void SetContent(string mainKey, string subKey,string text)
        {
            ConfigWriter.WriteDictionary(path, mainKey, subKey,text);
        }
    }
}
