/*
 * Draws one row of the rank list, where a row's data index runs opposite to its rank index (rank =
 * 18 - dataIndex), so data index 0 is rank 18. SetData compares the rank with the player's current
 * rank (level - 1). Ranks below it are silver and scaled down. Ranks above it are bright but faded
 * to 0.4 alpha. The current rank is bright, full size, yellow and shows the second hold image.
 * SetFont changes only the text size, for the row the scroller centres on.
 */
namespace BRITEVEX.Rank
{
	using EnhancedUI.EnhancedScroller;
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;
	using DG.Tweening;

	public class RankCellView : EnhancedScrollerCellView
	{
		[SerializeField]
		private Image rankImg;
		[SerializeField]
		private TextMeshProUGUI rankText;
		[SerializeField]
		private Sprite[] brights;
		[SerializeField]
		private Sprite[] silvers;
		[SerializeField]
		private Material[] textMaterials;
		[SerializeField]
		private CanvasGroup canvasGR;
		[SerializeField]
		private GameObject holdImg1, holdImg2;

		public void SetData(int dataIndex)
		{
			// Recycled cell views can still carry the enlarged 32 from SetFont, so every refill
			// starts from the normal size.
			rankText.fontSize = 25;
			// Example: dataIndex 0 gives index 18 and dataIndex 18 gives index 0; a dataIndex
			// above 18 gives a negative index.
			int index = 18 - dataIndex;
			rankText.text = "Rank:" + Contans.CONSTANTS.NameLevel[index];
			// Example: at level 5 the current rank index is 4, so index 3 is drawn silver and
			// index 5 is faded bright.
			if (Perloader.ins.level - 1 > index)
			{
				rankImg.sprite = silvers[index];
				rankText.fontMaterial = textMaterials[0];
				rankText.color = Color.white;
				rankImg.transform.localScale = new Vector3(0.75f, 0.75f, 1);
				canvasGR.alpha = 1;
				holdImg1.SetActive(true);
				holdImg2.SetActive(false);
			}
			else if (Perloader.ins.level - 1 < index)
			{
				rankImg.sprite = brights[index];
				rankText.fontMaterial = textMaterials[0];
				rankText.color = Color.white;
				canvasGR.alpha = 0.4f;
				rankImg.transform.localScale = new Vector3(0.75f, 0.75f, 1);
				holdImg1.SetActive(true);
				holdImg2.SetActive(false);
			}
			else
			{
				rankText.fontMaterial = textMaterials[1];
				rankImg.sprite = brights[index];
				rankImg.transform.localScale = Vector3.one;
				rankText.color = Color.yellow;
				canvasGR.alpha = 1;
				holdImg1.SetActive(false);
				holdImg2.SetActive(true);
			}
		}

		public void SetFont(bool isCenter)
		{
			if (isCenter)
			{
				rankText.fontSize = 32;
			}
			else
			{
				rankText.fontSize = 25;
			}
		}

	}
}
