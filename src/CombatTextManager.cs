/*
 * Spawns floating combat feedback from pooled prefabs: a text label, digit images for hero and
 * enemy numbers, a gold digit, a health icon and a rank-up image. Each method takes an instance
 * from SimplePool.Spawn, places it under combatTextContainer, fills its fields and calls
 * CombatText.Show, which receives true only for enemy critical hits. Numbers are drawn one sprite
 * per digit from the matching sprite array, so each array needs ten sprites for the digits 0 to 9,
 * and scores are expected to be zero or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatTextManager : MonoBehaviour {
    /// <summary>
    /// Set by the first Start; a second instance destroys its own GameObject, so callers can use
    /// ins only after Start has run.
    /// </summary>
    public static CombatTextManager ins;
    public GameObject combatTextContainer;
    public GameObject combatTextPertabs;
    public GameObject combatTextPertabsImage;
    public GameObject combatTextGoldImage;
    public GameObject healthImage;
    public GameObject rankUpImg;
    /// <summary>
    /// Digit sprites indexed by digit value 0 to 9. Hero, enemy, enemy critical and gold each have
    /// their own set.
    /// </summary>
    [SerializeField]private Sprite[] numberSpritesHero;
    [SerializeField]private Sprite[] numberSpritesEnemy;
    [SerializeField]private Sprite[] numberSpritesEnemyCrit;
    [SerializeField]private Sprite[] numberSpritesGold;
    /// <summary>
    /// Sprites placed in a CombatText's calculator image, one for each number style.
    /// </summary>
    [SerializeField]private Sprite calcuHero;
    [SerializeField]private Sprite calcuEnemy;
    [SerializeField]private Sprite calcuEnemyCrit;


    // Use this for initialization
    void Start () {
        if (ins == null) { ins = this; } else { Destroy(this.gameObject); }
    }

	public void Show(string text, int fontSize, Color color, Vector3 pos, Vector3 motion, float duration){

        // Every pooled prefab used here must carry a CombatText component; the instance is
        // parented under combatTextContainer right after spawning.
        CombatText combatText = SimplePool.Spawn(combatTextPertabs, pos, Quaternion.identity).GetComponent<CombatText>();
        combatText.gameObject.transform.SetParent(combatTextContainer.transform);
        if (combatText.txt != null)
        {
            // The text is prefixed with a minus sign, so callers pass the amount without a sign;
            // nothing is set when the prefab has no txt.
            combatText.txt.text = "-" + text;
            combatText.txt.fontSize = fontSize;
            combatText.txt.color = color;
            combatText.duration = duration;
            combatText.transform.position = pos;
            combatText.motion = motion;
            combatText.duration = duration;
            combatText.Show(false);
        }
        else { Debug.Log("TXT null"); }
    }
    public void ShowImageHero(int score,Vector3 pos, Vector3 motion, float duration)
    {
        CombatText combatText = SimplePool.Spawn(combatTextPertabsImage, pos, Quaternion.identity).GetComponent<CombatText>();
        combatText.gameObject.transform.SetParent(combatTextContainer.transform);
        int onesDigit = 0;
        // Clamped to 999 because the prefab has only three digit images, so 1500 shows as 999.
        if (score > 999){ score = 999; }
        if (combatText.number1 != null && combatText.number2 != null && combatText.number3 != null)
        {
            // Example: 47 gives onesDigit 7 and a tens digit of 4 in number1. A score of 7 gives a
            // tens digit of 0, so number1 is hidden and only number2 shows.
            if (score < 100)
            {
                // A pooled instance keeps whatever digit images an earlier use enabled or
                // disabled, so number3 and number1 are set explicitly on every path.
                combatText.number3.enabled = false;
                onesDigit = score % 10;
                score = score / 10;
                combatText.calculator.sprite = calcuHero;
                if (score > 0)
                {
                    if (!combatText.number1.enabled)
                    {
                        combatText.number1.enabled = true;
                    }
                    combatText.number1.sprite = numberSpritesHero[score];
                }
                else { combatText.number1.enabled = false; }
                combatText.number2.sprite = numberSpritesHero[onesDigit];
            }
            else
            {
                // Three-digit layout: 305 gives hundredsDigit = 3, tensDigit = 0 and onesDigit = 5.
                combatText.number3.enabled = true;
                int hundredsDigit = score / 100;
                int tensDigit = score - (hundredsDigit * 100);
                onesDigit = tensDigit % 10;
                tensDigit = tensDigit / 10;
                combatText.calculator.sprite = calcuHero;
                if (!combatText.number1.enabled)
                {
                    combatText.number1.enabled = true;
                }
                combatText.number1.sprite = numberSpritesHero[hundredsDigit];
                combatText.number2.sprite = numberSpritesHero[tensDigit];
                combatText.number3.sprite = numberSpritesHero[onesDigit];
            }
            // Duration, position and motion are set after the sprites, just before Show starts the
            // display.
            combatText.duration = duration;
            combatText.transform.position = pos;
            combatText.motion = motion;
            combatText.Show(false);
        }
    }
    /// <summary>
    /// Uses the same digit layout as ShowImageHero. isCrit chooses the critical sprite set and
    /// calculator sprite, and is also passed on to Show.
    /// </summary>
    public void ShowImageEnemy(int score,bool isCrit, Vector3 pos, Vector3 motion, float duration)
    {
        CombatText combatText = SimplePool.Spawn(combatTextPertabsImage, pos, Quaternion.identity).GetComponent<CombatText>();
        combatText.gameObject.transform.SetParent(combatTextContainer.transform);
        int onesDigit = 0;
        if (score > 999) { score = 999; }
        if (combatText.number1 != null && combatText.number2 != null && combatText.number3 != null)
        {
            if (score < 100)
            {
                combatText.number3.enabled = false;
                onesDigit = score % 10;
                score = score / 10;
                // Both enemy sprite sets are indexed by the same digits, so numberSpritesEnemyCrit
                // needs the same ten entries as numberSpritesEnemy.
                if(!isCrit)
                {
                    combatText.calculator.sprite = calcuEnemy;
                    if (score > 0)
                    {
                        if (!combatText.number1.enabled)
                        {
                            combatText.number1.enabled = true;
                        }
                        combatText.number1.sprite = numberSpritesEnemy[score];
                    }
                    else { combatText.number1.enabled = false; }
                    combatText.number2.sprite = numberSpritesEnemy[onesDigit];
                }
                else
                {
                    combatText.calculator.sprite = calcuEnemyCrit;
                    if (score > 0)
                    {
                        if (!combatText.number1.enabled)
                        {
                            combatText.number1.enabled = true;
                        }
                        combatText.number1.sprite = numberSpritesEnemyCrit[score];
                    }
                    else { combatText.number1.enabled = false; }
                    combatText.number2.sprite = numberSpritesEnemyCrit[onesDigit];
                    Debug.Log(score + "crit");
                }
            }
            else
            {
                // Three-digit path: 999 gives hundreds 9, remainder 99, ones 9 and tens 9.
                combatText.number3.enabled = true;
                int hundredsDigit = score / 100;
                int tensDigit = score - (hundredsDigit * 100);
                onesDigit = tensDigit % 10;
                tensDigit = tensDigit / 10;
                if (!isCrit)
                {
                    combatText.calculator.sprite = calcuEnemy;
                    if (!combatText.number1.enabled)
                    {
                        combatText.number1.enabled = true;
                    }
                    combatText.number1.sprite = numberSpritesEnemy[hundredsDigit];
                    combatText.number2.sprite = numberSpritesEnemy[tensDigit];
                    combatText.number3.sprite = numberSpritesEnemy[onesDigit];
                }
                else
                {
                    combatText.calculator.sprite = calcuEnemyCrit;
                    if (!combatText.number1.enabled)
                    {
                        combatText.number1.enabled = true;
                    }
                    combatText.number1.sprite = numberSpritesEnemyCrit[hundredsDigit];
                    combatText.number2.sprite = numberSpritesEnemyCrit[tensDigit];
                    combatText.number3.sprite = numberSpritesEnemyCrit[onesDigit];
                    Debug.Log(score + "crit");
                }
            }
            combatText.duration = duration;
            combatText.transform.position = pos;
            combatText.motion = motion;
            // This is the only Show call in the class that can receive true.
            combatText.Show(isCrit);
        }
    }
    public void ShowImageGold(int score, Vector3 pos, Vector3 motion, float duration)
    {
        CombatText combatText = SimplePool.Spawn(combatTextGoldImage, pos, Quaternion.identity).GetComponent<CombatText>();
        combatText.gameObject.transform.SetParent(combatTextContainer.transform);
        int onesDigit = 0;
        // Only number2 is used here, filled with the ones digit score % 10 from numberSpritesGold.
        if (combatText.number2 != null )
        {
            onesDigit = score % 10;
            score = score / 10;
            combatText.number2.sprite = numberSpritesGold[onesDigit];
            combatText.duration = duration;
            combatText.transform.position = pos;
            combatText.motion = motion;
            combatText.Show(false);
        }
    }
    /// <summary>
    /// Shows a fixed image with no number sprites; the spawn position is the only position it sets.
    /// </summary>
    public void ShowImageHealth(Vector3 pos, Vector3 motion, float duration)
    {
        CombatText combatText = SimplePool.Spawn(healthImage, pos, Quaternion.identity).GetComponent<CombatText>();
        combatText.gameObject.transform.SetParent(combatTextContainer.transform);

        combatText.duration = duration;
        combatText.motion = motion;
        combatText.Show(false);
    }
    /// <summary>
    /// Works like ShowImageHealth but uses the rankUpImg prefab.
    /// </summary>
    public void ShowRankUp(Vector3 pos, Vector3 motion, float duration)
    {
        CombatText combatText = SimplePool.Spawn(rankUpImg, pos, Quaternion.identity).GetComponent<CombatText>();
        combatText.gameObject.transform.SetParent(combatTextContainer.transform);

        combatText.duration = duration;
        combatText.motion = motion;
        combatText.Show(false);
    }
}
