/*
 * Holds the coin leaderboard entry, which sorts by coin in descending order, and the row view for
 * it. SetData alternates the row background by even or odd index. It gives the first three places
 * larger coloured numbers (yellow, gray, orange at 45) and the rest white at 36. It then prints
 * the 1-based place, the name and the coin count.
 */
namespace BRITEVEX.UI.LeaderBoardDialog
{
	using EnhancedUI.EnhancedScroller;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;
	using BRITEVEX.Contans;
	public class CoinLeaderBoardContainer : System.IComparable<CoinLeaderBoardContainer>
	{
		public string name;
		public int coin;

		public CoinLeaderBoardContainer(string name, int coin)
		{
			this.name = name;
			this.coin = coin;
		}

		public int CompareTo(CoinLeaderBoardContainer other)
		{
			// Comparing other against this puts larger counts first: 10 and 40 sort as 40, 10.
			return other.coin.CompareTo(this.coin);
		}

	}
	public class LeaderBoardCoinCellView : EnhancedScrollerCellView
	{
		[SerializeField]
		private TextMeshProUGUI number;
		[SerializeField]
		private TextMeshProUGUI nameText;
		[SerializeField]
		private TextMeshProUGUI coinText;

		[SerializeField]
		private Sprite[] panelSprites;

		[SerializeField]
		private Image panelImg;

		public void SetData(int dataIndex, CoinLeaderBoardContainer data)
		{
			if (dataIndex % 2 == 0)
			{
				panelImg.sprite = panelSprites[0];
			}
			else
			{
				panelImg.sprite = panelSprites[1];
			}
			if (dataIndex == 0)
			{
				number.color = Color.yellow;
				number.fontSize = 45;
			}
			else if (dataIndex == 1)
			{
				number.color = Color.gray;
				number.fontSize = 45;
			}
			else if (dataIndex == 2)
			{
				number.color = new Color32(255, 79, 0, 255);
				number.fontSize = 45;
			}
			else
			{
				number.color = Color.white;
				number.fontSize = 36;
			}

			// Places are shown 1-based: dataIndex 0 shows "1".
			number.text = (dataIndex + 1).ToString();
			nameText.text = data.name;
			coinText.text = data.coin.ToString();
		}
	}
}
