// Stand-in for the UnityEngine enums the code uses: KeyCode, Space, TouchPhase, TextureFormat, LineTextureMode.
namespace UnityEngine
{
    /// <summary>
    /// Keeps only a few members of each Unity enum, using Unity's numeric values.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Comma = 44,
        Period = 46,
        E = 101,
        I = 105,
        K = 107,
        Q = 113,
        R = 114,
        W = 119,
        Y = 121,
        Keypad4 = 260,
        Keypad6 = 262,
        KeypadMinus = 269,
        KeypadPlus = 270,
        RightArrow = 275,
        LeftArrow = 276,
        F4 = 285,
    }

    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public enum LineTextureMode
    {
        Stretch = 0,
        Tile = 1,
    }
}
