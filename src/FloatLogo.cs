/*
 * Keeps a logo image alive across scene loads and makes it blink around the screen. A coroutine
 * started in Start begins a one-second fade-out every four seconds. When each fade-out ends, the
 * logo is brought to the front, given a new anchored position from a fixed-seed random sequence,
 * and faded back in over one second.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class FloatLogo : MonoBehaviour
{
    System.Random random;

    float logoWidth;
    float logoHeigth;

    Image Logo;
    RectTransform rect;
    /// <summary>
    /// UI画布组件
    /// </summary>
    CanvasGroup canvasGroup;
    float screenWidth;
    float screenHeight;


    private void Awake()
    {
        DontDestroyOnLoad(this);
        rect = transform as RectTransform;
        Logo = GetComponent<Image>();
    }
    // Use this for initialization
    void Start()
    {

        // Fixed seed 5, so the sequence of positions is the same on every run.
        random = new System.Random(5);
        // 80% of the rect size is the margin kept between the logo and the clamp limits.
        logoWidth = rect.sizeDelta.x * 0.8f;
        logoHeigth = rect.sizeDelta.y * 0.8f;
        //开启悬浮
        Coroutine co = StartCoroutine(Repeating());
        screenWidth = Screen.width * 0.9f;
        screenHeight = Screen.height * 0.9f;
    }

    /// <summary>
    /// 生成随机位置
    /// </summary>
    /// <returns></returns>
    private Vector2 GetRandomPosition()
    {
        float x = RandomRange(screenWidth * 0.5f, screenWidth);
        float y = RandomRange(screenHeight * 0.5f, screenHeight);
        // For a 1920x1080 screen and a 200x100 logo, x is drawn from 864 to 1728 and clamped to
        // 332.8..1568, and y is drawn from 486 to 972 and clamped to 177.2..892.
        float xPos = Mathf.Clamp(x, screenWidth * 0.1f + logoWidth, screenWidth - logoWidth);
        y = Mathf.Clamp(y, screenHeight * 0.1f + logoHeigth, screenHeight - logoHeigth);
        return new Vector2(xPos, y);
    }

    /// <summary>
    /// 渐进渐出logo
    /// </summary>
    /// <returns></returns>
    IEnumerator Repeating()
    {
        while (true)
        {
            //渐出完成后，更换位置,再渐入
            Tweener tweener = Logo.DOFade(0f, 1f).OnComplete(() =>
            {
                //渐进动画完成后将自己挪到最后一个，下层物体拦截鼠标事件后，将无法渐入
                transform.SetAsLastSibling();
                //获取随机坐标
                rect.anchoredPosition = GetRandomPosition();
                Tweener tweeners = Logo.DOFade(1f, 1f);

            });


            yield return new WaitForSeconds(4);
        }
    }

    /// <summary>
    /// 获取随机值
    /// </summary>
    /// <param name="min">最小值</param>
    /// <param name="max">最大值</param>
    /// <returns></returns>
    public float RandomRange(float min, float max)
    {
        double val = (random.NextDouble() * (max - min) + min);
        return (float)val;
    }
}
