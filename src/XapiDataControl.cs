/*
 * A component whose Start and Update hooks are empty.
 */
using UnityEngine;

public class XapiDataControl : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }


}
