using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Component holding only a Name; Start and Update do nothing.
/// </summary>
public class ModelCatalogMono : MonoBehaviour
{
    public string Name;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


}
