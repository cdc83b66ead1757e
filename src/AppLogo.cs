/*
 * Shows the `content` string in a child UI Text and moves this element's RectTransform to a random
 * anchored position every 240 seconds. Awake caches the Text and RectTransform. Start seeds the
 * random source, records half of the logo's size and half of the screen size, and starts the move
 * loop. Update copies `content` into the Text every frame, so changes to the field show up on the
 * next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppLogo : MonoBehaviour
{
    public string content;
    private UnityEngine.UI.Text text;
    private System.Random random;
    private float logoWidth;
    private float logoHeigth;
    private RectTransform rect;
    private float screenWidth;
    private float screenHeight;

    private void Awake()
    {
        if (text == null)
        {
            text = gameObject.GetComponentInChildren<UnityEngine.UI.Text>(); ;
        }
        rect = transform as RectTransform;
    }
    private void Start()
    {
        random=new System.Random();
        // Half-sizes keep the logo's edges inside the target range when they are used in the
        // clamps in GetRandomPosition.
        logoWidth = rect.sizeDelta.x * 0.5f;
        logoHeigth = rect.sizeDelta.y * 0.5f;
        StartCoroutine(Repeating());
        screenWidth = Screen.width*0.5f;
        screenHeight = Screen.height*0.5f;
    }
    void Update()
    {
        if (text!=null)
        {
            text.text = content;
        }
    }
    Vector2 GetRandomPosition()
    {
        float x = RandomRange(screenWidth*0.25f, screenWidth);
        float y = RandomRange(screenHeight * 0.25f, screenHeight);
        // For a 1920-wide screen, screenWidth is 960 and the range is 240 to 960. With a logo
        // half-width of 100, the clamp narrows this to 340 to 860.
        x = Mathf.Clamp(x, screenWidth * 0.25f + logoWidth, screenWidth - logoWidth);
        y = Mathf.Clamp(y, screenHeight *0.25f + logoHeigth, screenHeight - logoHeigth);

        return new Vector2(x, y);
    }
    IEnumerator Repeating()
    {
        // Loops until the coroutine is stopped or the object is disabled or destroyed.
        while (true)
        {
            rect.anchoredPosition = GetRandomPosition(); // 移动 LOGO 图片
            yield return new WaitForSeconds(240.0f); // 等待刷新时间
        }
    }
    public float RandomRange(float min, float max)
    {
        return (float)(random.NextDouble() * (max - min) + min);
    }
}
