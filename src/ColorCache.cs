/*
 * Generates a small set of random colors once and hands them out by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorCache
{
    private List<Color> colors;

    private int colorCout = 30;

    public ColorCache()
    {
        colors = new List<Color>();
        // A step of 3 over colorCout 30 adds 10 colors (i = 0, 3, …, 27), so indices 0 to 9 are
        // stored and 10 or more returns blue.
        for (int i = 0; i < colorCout; i+=3)
        {
            colors.Add(RandomColor());
        }
    }

    public Color GetColor(int num)
    {
        if (num < colors.Count)
        {
            return colors[num];
        }
        else
        {
            return Color.blue;
        }
    }


    private Color RandomColor()
    {
        float R = UnityEngine.Random.Range(0.1f, 0.9f);//随机数生成红色值
        float G = UnityEngine.Random.Range(0.1f, 0.9f);//随机数生成绿色值
        float B = UnityEngine.Random.Range(0.1f, 0.9f);//随机数生成蓝色值
        return new Color(R, G, B);
    }
}
