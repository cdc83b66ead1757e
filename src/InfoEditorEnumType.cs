/// <summary>
/// Two distinct values; the four later names are aliases of NORMAL's or HOTPOINT's value.
/// </summary>
public enum InfoEditorEnumType
{
    NORMAL,
    HOTPOINT,
    InfoEditor = NORMAL,
    HotpointEditor = HOTPOINT,
    Modify = HOTPOINT,
    Otherwise = NORMAL,
}
