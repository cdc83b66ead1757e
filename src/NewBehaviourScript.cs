using UnityEngine;
using UnityEngine.UI;

public class NewBehaviourScript : MonoBehaviour
{
    public RenderTexture rText;
    public RawImage image;
    // Start is called before the first frame update
    void Start()
    {
        Texture2D texture = new Texture2D(rText.width,rText.height);

        image.texture = rText;
    }

    // Update is called once per frame
    void Update()
    {
        // Assigning every frame makes the image follow rText if the field is swapped at runtime.
        image.texture = rText;
    }
}
