/*
 * Step-by-step in-battle tutorial. Show reveals the panel and the current step, and each mouse
 * press hides that step and shows the next one. After the last step, or on skip, Tutorials[2] is
 * set to 1 and the Facebook event TT_finish or TT_skip is logged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.InGame
{
    public class TutorialInGame : MonoBehaviour
    {
        [SerializeField] private Button skipBtn;
        [SerializeField] private GameObject[] steps;
        int count;
        void Start()
        {
            skipBtn.onClick.AddListener(OnSkip);
        }

        private void OnSkip()
        {
            Facebook.Unity.FB.LogAppEvent("TT_skip", 1);
            Perloader.ins.Tutorials[2] = 1;
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
            steps[count].SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            // Update runs only while this object is active, so presses advance steps only while
            // the tutorial is shown.
            if (Input.GetMouseButtonDown(0))
            {
                steps[count].SetActive(false);
                count++;
                if (count < steps.Length)
                { steps[count].SetActive(true); }
                else { Perloader.ins.Tutorials[2] = 1; Hide(); Facebook.Unity.FB.LogAppEvent("TT_finish", 1); }
            }
        }
    }
}
