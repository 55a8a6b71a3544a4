/*
 * Pause menu that freezes game time and switches audio snapshots. Pause flips isPause, sets
 * Time.timeScale to 0 or 1, picks the matching mixer snapshot, and shows or hides the panel. Each
 * button then calls Pause again to resume. The sliders start from Perloader.ins volume values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using BRITEVEX.Battle;

namespace BRITEVEX.UI.InGame
{
    public class PanelPause : MonoBehaviour
    {
        [SerializeField] private Button playAgianBtn;
        [SerializeField] private Button menuBtn;
        [SerializeField] private Button continueBtn;
        public Slider sliderVFX;
        public Slider sliderBackGround;
        public AudioMixerSnapshot paused;
        public AudioMixerSnapshot unpaused;

        bool isPause;

        private void Start()
        {
            playAgianBtn.onClick.AddListener(OnPlayAgian);
            menuBtn.onClick.AddListener(OnMenu);
            continueBtn.onClick.AddListener(OnResume);

            sliderVFX.value = Perloader.ins.fxVol;
            sliderBackGround.value = Perloader.ins.bgVol;
        }


        public void Pause()
        {
            // Pause is a toggle, so every call alternates. OnResume, OnPlayAgian and OnMenu all
            // depend on the panel being in its paused state when they are clicked.
            isPause = !isPause;
            Time.timeScale = isPause ? 0 : 1;
            // LowPass reads Time.timeScale, so it must run after the line above sets it.
            LowPass();
            if (isPause)
            {
                gameObject.SetActive(true);
                return;
            }
            gameObject.SetActive(false);
        }

        private void OnPlayAgian()
        {
            BattleManager.ins.PlayAgain();
            OnResume();
        }
        private void OnMenu()
        {
            BattleManager.ins.OnMenu();
            OnResume();
        }
        private void OnResume()
        {
            Pause();
        }
        private void LowPass()
        {
            if (Time.timeScale == 0)
            {
                paused.TransitionTo(0.01f);
            }
            else
            {
                unpaused.TransitionTo(0.01f);
            }
        }
    }
}
