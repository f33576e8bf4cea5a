/*
 * Each frame, sweeps the color of every registered UI Outline back and forth between colorA and
 * colorB. Remove stops the sweep for that outline and resets it to a thin black outline.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps
{
    public class ButtonOutlineAnimationManager : MonoBehaviour
    {
        const float SPEED = 4f;

        public Color colorA;
        public Color colorB;

        List<Outline> outlines = new List<Outline>();

        public void Add (Outline outline)
        {
            outlines.Add(outline);
        }

        public void Remove (Outline outline)
        {
            outlines.Remove(outline);
            outline.effectColor = Color.black;
            outline.effectDistance = Vector2.one * 0.5f;
        }

        void Update ()
        {
            // Real time keeps the pulse running while Time.timeScale is 0. (sin+1)/2 spans 0..1
            // with a period of 2π/4 ≈ 1.57 s, so at time 0 the ratio is 0.5, the midpoint color.
            float ratio = Mathf.Lerp(0.0f, 1.0f, (Mathf.Sin(Time.realtimeSinceStartup * SPEED) + 1) / 2);
            
            foreach(Outline outline in outlines)
            {
                outline.effectColor = Color.Lerp(colorA, colorB, ratio);
            }
        }
    }
}
