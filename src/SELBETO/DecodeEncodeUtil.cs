/*
 * Derives a key string and an IV string from config text: 16 and 8 bytes are sampled from it at
 * even spacing and each is bit-inverted. Each array goes to EncryUtil.GetMD5Hash. BundleEncryption
 * is the JSON shape that the decrypted companion file is parsed into.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace SELBETO
{
    [Serializable]
    public class BundleEncryption
    {
        public string BundleKey;
        public string BundleIV;
    }



    public class ProjectConfig
    {
        public string Key;
        public string IV;

        public static ProjectConfig GetProjectConfig(string _content)
        {
            ProjectConfig config = new ProjectConfig();
            
            byte[] configBytes = System.Text.Encoding.Default.GetBytes(_content);
            byte[] _keys = new byte[16];
            byte[] _IVs = new byte[8];


            // For 100 bytes of config, keygap is 92 / 15 = 6, so key bytes come from offsets 8,
            // 14, ... 98. ivgap is 92 / 7 = 13, so IV bytes come from offsets 4, 17, ... 95.
            int keygap = (configBytes.Length-8) / 15;
            int ivgap = (configBytes.Length - 8) / 7;

            int index = 8;
            for (int i = 0; i < _keys.Length; i++)
            {
                _keys[i] = (byte)(~configBytes[index]);
                index += keygap;
            }
            int ivindex = 4;
            for (int i = 0; i < _IVs.Length; i++)
            {
                _IVs[i] = (byte)(~configBytes[ivindex]);
                ivindex += ivgap;
            }
            config.Key = EncryUtil.GetMD5Hash(_keys);
            config.IV = EncryUtil.GetMD5Hash(_IVs);
            return config;
        }



    }

}
