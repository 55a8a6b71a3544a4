/*
 * Step-by-step tutorial on the win screen. Each mouse press while the panel is active hides the
 * current step and shows the next one. After the last step, or on skip, Tutorials[3] is set to 1
 * and the panel hides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.InGame
{
    public class TutorialPanelWin : MonoBehaviour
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
            Perloader.ins.Tutorials[3] = 1;
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                steps[count].SetActive(false);
                // With three steps, the third press sets count to 3 and ends the tutorial.
                count++;
                if (count < steps.Length)
                { steps[count].SetActive(true); }
                else { Perloader.ins.Tutorials[3] = 1; Hide(); }
            }
        }
    }
}
