using UnityEngine;

[ExecuteInEditMode]
public class LookAtT : MonoBehaviour
{
    public Transform target;

    // Use this for initialization
    void Start()
    {
        // Overwrites any target set in the Inspector with the parent; a root object gets null and
        // never turns.
        target = transform.parent;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            transform.LookAt(target);
        }
    }
}
