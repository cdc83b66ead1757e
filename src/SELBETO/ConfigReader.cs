/*
 * Turns a byte buffer of UTF-8 text into named sections of key-value pairs. One read offset is
 * shared, so ReadLine and ReadDictionary resume where the previous call stopped, and
 * ReadDictionary pulls lines through ReadLine until canRead is false. Until a '[name]' header
 * appears, keys go into the section 'common'.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace SELBETO
{
        public class ConfigReader
        {
                private byte[] mBuffer;
                /// <summary>
                /// Can end one past the buffer length after a last line with no terminator, and
                /// canRead treats that as exhausted.
                /// </summary>
                private int mOffset = 0;

                public ConfigReader() { }
                public ConfigReader(byte[] bytes) { mBuffer = bytes; }
                public ConfigReader(TextAsset asset) { mBuffer = asset.bytes; }
                public bool canRead { get { return mBuffer != null && mOffset < mBuffer.Length; } }



                /// <summary>
                /// The slice passed in leaves out the line terminator, as ReadLine computes the
                /// count.
                /// </summary>
                private static string ReadLine(byte[] buffer, int start, int count)
                {
                        return Encoding.UTF8.GetString(buffer, start, count);
                }


                public string ReadLine()
                {
                        // Bytes below 32 are skipped first, so blank lines, the LF of a CRLF pair
                        // and leading tabs never start a line.
                        var max = mBuffer.Length;
                        while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;
                        var end = mOffset;
                        if (end < max)
                        {
                                for (; end < max; ++end)
                                {
                                        var ch = mBuffer[end];
                                        if (ch == '\n' || ch == '\r') break;
                                }
                                // end moves past the terminator and the count drops it. For the
                                // bytes 'ab', LF, 'cd', the first call returns 'ab' with mOffset
                                // 3, and the second reaches the end at 5 and returns 'cd' with
                                // mOffset 6.
                                ++end;
                                var result = ReadLine(mBuffer, mOffset, end - mOffset - 1);
                                mOffset = end;
                                return result;
                        }
                        // Only control bytes were left, so the reader is marked exhausted.
                        mOffset = max;
                        return null;
                }


                public Dictionary<string, Dictionary<string, string>> ReadDictionary()
                {
                        Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();

                        char[] separator = { ':' };
                        string section = "common";

                        while (canRead)
                        {
                                var s = ReadLine();
                                if (s == null) break;

                                // The prefix checks see the raw line, so a '#' or '[' that follows
                                // leading spaces is not recognised.
                                if (s.StartsWith("#"))
                                        continue;

                                if (s.StartsWith("["))
                                {
                                        var closeBracket = s.IndexOf(']');
                                        // Text after ']' is ignored, and repeating a header reuses
                                        // its existing section.
                                        section = s.Substring(1, closeBracket - 1);

                                        if (!dic.ContainsKey(section))
                                        {
                                                dic.Add(section, new Dictionary<string, string>());
                                        }
                                }
                                else
                                {
                                        var split = s.Split(separator, 2, System.StringSplitOptions.None);

                                        if (split.Length == 2)
                                        {
                                                var key = split[0].Trim();
                                                var val = split[1].Trim();

                                                if (!dic.ContainsKey(section))
                                                {
                                                        dic.Add(section, new Dictionary<string, string>());
                                                }

                                                // Dictionary.Add throws ArgumentException when a key
                                                // repeats within one section.
                                                dic[section].Add(key, val);
                                        }
                                }
                        }

                        return dic;
                }
        }
}
