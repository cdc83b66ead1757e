/*
 * Draws an immediate-mode GUI overlay for making image targets. It shows a target frame, a centre
 * marker, and Save and Clear buttons that call the FilesManager and ImageTargetManager found in
 * Start. Setting StartShowMessage asks for a target load. OnGUI consumes the flag and starts a
 * coroutine that shows a loading box for two seconds, then asks the ImageTargetManager to load the
 * target.
 */
using UnityEngine;
using System.Collections;

namespace Sample
{
public class TargetOnTheFly : MonoBehaviour
{
    /// <summary>
    /// Public so other scripts can set it, but hidden from the Inspector. OnGUI clears it on the
    /// next GUI event.
    /// </summary>
    [HideInInspector]
    public bool StartShowMessage = false;
    /// <summary>
    /// Stays true during the two-second wait. It blocks a second coroutine and makes OnGUI draw the
    /// loading box.
    /// </summary>
    private bool isShowing =  false;

    private ImageTargetManager imageManager;
    private FilesManager imageCreator;
    
    // GUI Skin for buttons and texts
    public GUISkin skin;

    void Start () 
    {		
        // Both managers must be in the scene when Start runs, because the buttons use these
        // references without a null check.
        imageManager = Object.FindObjectOfType<ImageTargetManager>();
        imageCreator = Object.FindObjectOfType<FilesManager>();
    }

    private void OnGUI()
    {
        if (StartShowMessage)
        {
            // A request that arrives while a load is pending is dropped, because the flag is
            // cleared either way.
            if (!isShowing)
            {
                Coroutine c = StartCoroutine(ShowMessageAndLoadTarget());               
            }
            StartShowMessage = false;
        }

        // Style 'target' box
        GUI.Box(new Rect(Screen.width / 2 - 256, 0, 512, 192),
            "Create a new target here!", skin.GetStyle("LabelStyle"));

        // Camera 'rake' icon box
        GUI.Box(new Rect(Screen.width / 2, Screen.height / 2, Screen.width / 32, Screen.height / 32),
            "", skin.GetStyle("LabelStyle"));

        if(isShowing)
        {
            // The 500-wide box is centred horizontally. On a 1920-wide screen it spans x 710 to
            // 1210.
            GUI.Box(new Rect(Screen.width / 2 - 250, Screen.height / 2, 500, 100), "Loading... Please wait",
                skin.GetStyle("LabelStyle"));
        }


        // Save button
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height - 128, 200, 128),
            "Save\nImage",
            skin.GetStyle("LabelStyle")))
        {
            imageCreator.StartTakePhoto();
        }

        // Clear button
        if (GUI.Button(new Rect(Screen.width - 256, Screen.height - 128, 256, 128),
            "Clear\nImages",
            skin.GetStyle("LabelStyle")))
        {
            // Clear texture and show help message for user
            imageCreator.ClearTexture();
            imageManager.ClearAllTarget();


        }

    }

    private IEnumerator ShowMessageAndLoadTarget()
    {
        isShowing = true;
        // LoadTarget runs only after this wait, so the loading message is drawn for the whole two
        // seconds first.
        yield return new WaitForSeconds(2f);
        isShowing = false;
        imageManager.LoadTarget();
    }
}
}
