/*
 * Measures frames per second over intervals of real time and draws the value as a coloured IMGUI
 * label. Counting and drawing happen only while ShowFPS has turned the display on.
 */
using UnityEngine;

namespace SELBETO
{
    public class FPSCalc : MonoSingleton<FPSCalc>
    {
        bool IsShowFPS;

        public float updateInterval = 0.5F;

        private float lastInterval;

        private int frames = 0;

        float fps;
        
        /// <summary>
        /// 设置FPS显示的状态  默认显示
        /// </summary>
        public void ShowFPS(bool visible = true)
        {
            IsShowFPS = visible;
        }
        void Start()
        {
            lastInterval = Time.realtimeSinceStartup;
            frames = 0;
        }

        void OnGUI()
        {
            if (IsShowFPS)
            {
                // Above 30 is green, above 15 up to 30 is yellow, and 15 or less is red.
                if (fps > 30)
                {
                    GUI.color = Color.green;
                }
                else if (fps > 15)
                {
                    GUI.color = Color.yellow;
                }
                else
                {
                    GUI.color = Color.red;
                }

                GUILayout.Label(fps.ToString("f2"));
            }
        }

        void Update()
        {
            if (IsShowFPS)
            {

                ++frames;
                float timeNow = Time.realtimeSinceStartup;
                // Realtime is used, so Time.timeScale does not affect the figure. For example, 30
                // frames over 0.6 s gives 50.
                if (timeNow > lastInterval + updateInterval)
                {
                    fps = frames / (timeNow - lastInterval);
                    frames = 0;
                    lastInterval = timeNow;
                }
            }
        }
    }
}
