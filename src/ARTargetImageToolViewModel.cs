/*
 * A MonoBehaviour whose Start and Update bodies are both empty.
 */
using UnityEngine;
using SELBETO;
using SELBETO.Anatomy;

public class ARTargetImageToolViewModel : MonoBehaviour 
{
	void Start () 
	{
      
    }

    void Update() 
	{
        
    }
}
