using UnityEngine;

/// <summary>
/// Component with empty Awake and Start; it does nothing at runtime.
/// </summary>
public class ThumbListTest : MonoBehaviour
{
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

}
