/*
 * Base64 helpers that encode with Encoding.Default and decode with UTF-8. When conversion fails,
 * they return the input unchanged.
 */
using System;
using System.Text;

public class Base64Helper
{
    public static string Base64Encode(string source)
    {
        return Base64Encode(Encoding.Default, source);
    }

    public static string Base64Encode(Encoding encodeType, string source)
    {
        string encode = string.Empty;
        // GetBytes is outside the try block, so an exception it throws reaches the caller.
        byte[] bytes = encodeType.GetBytes(source);
        try
        {
            encode = Convert.ToBase64String(bytes);
        }
        catch
        {
            encode = source;
        }
        return encode;
    }

    public static string Base64Decode(string result)
    {
        return Base64Decode(Encoding.UTF8, result);
    }

    /// <summary>
    /// If the input is not valid Base64, it is returned as-is. Callers cannot tell that case apart
    /// from a successful decode.
    /// </summary>
    public static string Base64Decode(Encoding encodeType, string result)
    {
        string decode = string.Empty;
        try
        {
            byte[] bytes = Convert.FromBase64String(result);
            decode = encodeType.GetString(bytes);
        }
        catch
        {
            decode = result;
        }
        return decode;
    }
}
