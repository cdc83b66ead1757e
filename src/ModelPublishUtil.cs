/*
 * Builds the Key and IV of a ProjectConfig from a text. It samples 16 bytes of the text's
 * Encoding.Default bytes at evenly spaced positions for each value and bitwise-inverts them. Each
 * sample is then passed through EncryUtil.GetMD5Hash.
 */
using System.Security.Cryptography;
using System.Text;
using SELBETO;
using UnityEngine;

public class ModelPublishUtil
{
    public static ProjectConfig GetProjectConfig(string _content)
    {
        ProjectConfig config = new ProjectConfig();
        byte[] _bytes = Encoding.Default.GetBytes(_content);
        byte[] keys = new byte[16];
        byte[] ivs = new byte[16];

        // For 35 bytes, keyStep is (35-3)/16 = 2, so the key reads indices 0, 2, …, 30. ivStep is
        // (35-6)/16 = 1, so the IV reads 0–15. Below 19 bytes the key step is 0, so index 0
        // repeats. Empty content throws.
        int keyStep = (_bytes.Length - 3) / 16;
        int ivStep = (_bytes.Length - 6) / 16;

        int index = 0;
        for (int i = 0; i < keys.Length; i += 1)
        {
            keys[i] = (byte)~(_bytes[index]);
            index += keyStep;
        }

        int ivindex = 0;
        for (int i = 0; i < ivs.Length; i += 1)
        {
            ivs[i] = (byte)~(_bytes[ivindex]);
            ivindex += ivStep;
        }

        config.Key = EncryUtil.GetMD5Hash(keys);
        config.IV = EncryUtil.GetMD5Hash(ivs);

        return config;
    }
}
