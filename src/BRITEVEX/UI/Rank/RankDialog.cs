/*
 * Rank screen: a snapping scroller lists the ranks from Perloader.ins.rankInformations with data
 * indexes reversed (rank = 18 - dataIndex), and a detail panel shows the rank in focus. Show
 * activates the dialog, runs Init for the player's current rank (level - 1) and reloads the list.
 * When the scroller snaps, ScrollerSnapped runs Init for the snapped rank and enlarges that row's
 * text. Init shows the descriptions, the reward and the exp progress, and picks between the claim
 * button and the done mark. OnClaim pays the reward for currentNumber and records it in ClaimRank.
 * OnCloseCheck shows a red marker while reached ranks are unclaimed.
 */
namespace BRITEVEX.UI.Rank
{
	using EnhancedUI.EnhancedScroller;
	using System.Collections.Generic;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;
	using BRITEVEX.Achievement;
	using BRITEVEX.Rank;
	using DG.Tweening;
	using Spine.Unity;

	public class RankDialog : MonoBehaviour, IEnhancedScrollerDelegate
	{

		[SerializeField]
		private TextMeshProUGUI txt1, txt2, txt3, txt4, coinTxt, expTxt;

		[SerializeField]
		private Image gemorExpImg;
		[SerializeField]
		private Sprite[] gemorExpSprite;

		[SerializeField]
		private Button btnClaim;

		[SerializeField]
		private GameObject doneImg;

		[SerializeField]
		private TextMeshProUGUI nextLevel, currentLevel;
		[SerializeField]
		private Slider sliderExp;

		public EnhancedScroller myScroller;
		private List<RankInformation> _data;

		[SerializeField]
		private RankCellView rankCellViewPretabs;

		public EnhancedScroller.TweenType vScrollerTweenType;

		private int currentNumber;
		private RankCellView holdCellView;

		[SerializeField]
		private GameObject rankRedImg;


		private void Start()
		{
			btnClaim.onClick.AddListener(OnClaim);
			_data = new List<RankInformation>();
			// _data refers to Perloader's own list, so GetNumberOfCells follows its count.
			_data = Perloader.ins.rankInformations;
			Debug.Log(_data.Count.ToString() + "////");
			myScroller.Delegate = this;
			// Snapping is what moves the detail panel; without this callback Init would only run
			// from Show.
			myScroller.scrollerSnapped = ScrollerSnapped;
		}

		public void Show()
		{
			this.gameObject.SetActive(true);
			// Init runs before ReloadData, so the panel already matches the player's rank when the
			// rows are rebuilt.
			Init(Perloader.ins.level - 1);
			myScroller.ReloadData();
		}

		public void OnJump()
		{
			// Example: at level 5 the rank index is 4, so the scroller tweens to data index 14.
			myScroller.JumpToDataIndex(18 - (Perloader.ins.level - 1), 0.25f, 0.5f, true, vScrollerTweenType, 0.2f);
		}

		public void Init(int number)
		{
			// OnClaim pays the rank stored here, so it must match the rank the panel shows.
			currentNumber = number;
			currentLevel.text = Perloader.ins.Exp.ToString();
			// The top rank has no bound of its own in ExpLevel; it shows the last one.
			nextLevel.text = Contans.CONSTANTS.ExpLevel[Mathf.Min(Perloader.ins.level, Contans.CONSTANTS.ExpLevel.Length) - 1].ToString();
			// Example: Exp 150 against a bound of 300 fills the slider to 0.5.
			sliderExp.value = (float)Perloader.ins.Exp / Contans.CONSTANTS.ExpLevel[Mathf.Min(Perloader.ins.level, Contans.CONSTANTS.ExpLevel.Length) - 1];
			// Rank 18 uses the first reward icon; OnClaim also pays its number1 as gems rather
			// than exp.
			if (number == 18)
			{

				gemorExpImg.sprite = gemorExpSprite[0];
			}
			else
			{
				gemorExpImg.sprite = gemorExpSprite[1];
				if (number == 0)
				{
					expTxt.text = string.Empty;
					coinTxt.text = string.Empty;
					doneImg.SetActive(true);
					btnClaim.gameObject.SetActive(false);
				}
			}
			txt1.text = Perloader.ins.rankInformations[number].des1;
			txt2.text = Perloader.ins.rankInformations[number].des2;
			txt3.text = Perloader.ins.rankInformations[number].des3;
			txt4.text = Perloader.ins.rankInformations[number].des4;
			expTxt.text = Perloader.ins.rankInformations[number].number1.ToString();
			coinTxt.text = Perloader.ins.rankInformations[number].number2.ToString();
			// Ranks above the player's current one cannot be claimed: at level 5, rank 6 is
			// disabled.
			if (number > Perloader.ins.level - 1)
			{
				btnClaim.interactable = false;

			}
			else
			{
				btnClaim.interactable = true;
			}

			// ClaimRank 1 marks a rank as claimed; rank 0 always counts as claimed.
			if (Perloader.ins.ClaimRank[number] == 1 || number == 0)
			{
				doneImg.SetActive(true);
				btnClaim.gameObject.SetActive(false);
			}
			else
			{
				btnClaim.gameObject.SetActive(true);
				doneImg.SetActive(false);
				Debug.Log("test Claim Rank");
			}
			Debug.Log(number.ToString() + "/test rank/" + Perloader.ins.ClaimRank[number]);
		}

		private void OnClaim()
		{
			Debug.Log(currentNumber.ToString() + "////");
			Debug.Log(Perloader.ins.rankInformations.Count + "////");
			// Ranks below 18 pay number1 into Exp and ExpAll and number2 into Gold and GoldAll;
			// rank 18 pays number1 as Gem.
			if (currentNumber < 18)
			{
				Perloader.ins.Exp += Perloader.ins.rankInformations[currentNumber].number1;
				Perloader.ins.ExpAll += Perloader.ins.rankInformations[currentNumber].number1;
				Perloader.ins.Gold += Perloader.ins.rankInformations[currentNumber].number2;
				Perloader.ins.GoldAll += Perloader.ins.rankInformations[currentNumber].number2;
			}
			else
			{
				Perloader.ins.Gem += Perloader.ins.rankInformations[currentNumber].number1;
				Perloader.ins.Gold += Perloader.ins.rankInformations[currentNumber].number2;
				Perloader.ins.GoldAll += Perloader.ins.rankInformations[currentNumber].number2;
			}
			// Recording the claim keeps later Init calls from showing the button for this rank
			// again.
			Perloader.ins.ClaimRank[currentNumber] = 1;
			// Each claim adds one to the achievement counter at index 29.
			AchievementManager.ins.valueReallyAchievement[29] += 1;
			doneImg.SetActive(true);
			btnClaim.gameObject.SetActive(false);

		}

		public int GetNumberOfCells(EnhancedScroller scroller)
		{
			return _data.Count;
		}

		public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
		{
			return 100f;
		}

		public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
		{
			RankCellView cellView = scroller.GetCellView(rankCellViewPretabs) as RankCellView;
			cellView.SetData(dataIndex);
			return cellView;
		}

		public void ScrollerSnapped(EnhancedScroller scroller, int cellIndex, int dataIndex)
		{
			// Turns the data index back into a rank: data index 14 becomes rank 4.
			Init(18 - dataIndex);
			SetFontChoose();
		}

		private void SetFontChoose()
		{

			if (holdCellView != null)
			{
				holdCellView.SetFont(false);
			}

			// The centred row is taken from a fixed child path in the hierarchy; the row enlarged
			// before is set back to 25 first.
			RankCellView rankCell = transform.GetChild(0).GetChild(1).GetChild(3).GetComponent<RankCellView>();
			holdCellView = rankCell;
			rankCell.SetFont(true);
		}

		public void OnCloseCheck()
		{
			// The marker is hidden first and turned on only if the loop finds an unclaimed rank.
			rankRedImg.SetActive(false);
			// The red marker appears if any reached rank other than rank 0, the current one included,
			// is still unclaimed.
			for (int i = 0; i < Perloader.ins.level; i++)
			{
				if (i != 0 && Perloader.ins.ClaimRank[i] == 0)
				{
					rankRedImg.SetActive(true);
				}
			}
		}
	}
}
