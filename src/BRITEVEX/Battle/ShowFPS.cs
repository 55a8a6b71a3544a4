/*
 * Shows a smoothed frame rate: each frame moves deltaTime 10% toward the latest frame time and
 * displays the inverse, rounded up.
 */
using UnityEngine;
using TMPro;

namespace BRITEVEX.Battle
{
    public class ShowFPS : MonoBehaviour
    {
        public TextMeshProUGUI fpsText;
        public float deltaTime;

        void Update()
        {
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            float fps = 1 / deltaTime;
            fpsText.text = Mathf.Ceil(fps).ToString() + " fps";
        }
    }
}
