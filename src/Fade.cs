/*
 * Fades a splash CanvasGroup from game time. Before two seconds, alpha is set to 1 - Time.time,
 * reaching 0 at one second; after two seconds it is set to Time.time - 2. Once that reaches 1, at
 * three seconds, alpha is reset to 0, isLoad stops further updates, and LoadingPanel loads Menu
 * once.
 */
using UnityEngine;

public class Fade : MonoBehaviour {
    [SerializeField]private CanvasGroup fadeGr;
    private float loadTime=0;
    public bool isLoad=false;
    private float minimumLogotime = 2f;
    public int level = 1;
	// Use this for initialization
	void Start () {
        fadeGr.alpha = 1;
        if (Time.time < minimumLogotime) { loadTime = minimumLogotime; }
        else { loadTime = Time.time;}
	}
	
	// Update is called once per frame
	void Update () {
        if (isLoad) { return; }
        if (Time.time < minimumLogotime)
        {
            fadeGr.alpha = 1 - Time.time;
        }
        if(Time.time > minimumLogotime && loadTime != 0)
        {
            fadeGr.alpha = Time.time - minimumLogotime;
            if (fadeGr.alpha >= 1)
            {
                fadeGr.alpha = 0;
                isLoad = true;
                LoadingPanel.ins.LoadLevel("Menu");
            }
        }
	}
}
