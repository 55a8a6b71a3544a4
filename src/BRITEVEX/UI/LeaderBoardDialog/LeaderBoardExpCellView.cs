/*
 * Holds the experience leaderboard entry (name, exp, hero index), which sorts by exp in descending
 * order, and the row view for it. SetData styles the place number like the coin rows. It then
 * shows the exp, a rank badge from CheckRank and the hero avatar. Both sprite arrays are read
 * 1-based: rank 1 uses spritesRank[0] and heroSelected 1 uses spritesAvatar[0].
 */
namespace BRITEVEX.UI.LeaderBoardDialog
{
	using EnhancedUI.EnhancedScroller;
	using BRITEVEX.Contans;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;
	public class ExpLeaderBoardContainer : System.IComparable<ExpLeaderBoardContainer>
	{
		public string name;
		public int exp;
		public int heroSelected;

		public ExpLeaderBoardContainer(string name, int exp, int heroSelected)
		{
			this.name = name;
			this.exp = exp;
			this.heroSelected = heroSelected;
		}

		public int CompareTo(ExpLeaderBoardContainer other)
		{
			// Larger exp sorts first, so index 0 after List.Sort is the leader.
			return other.exp.CompareTo(this.exp);
		}

	}
	public class LeaderBoardExpCellView : EnhancedScrollerCellView
	{
		[SerializeField]
		private TextMeshProUGUI number;
		[SerializeField]
		private Image imgRank;
		[SerializeField]
		private TextMeshProUGUI nameText;
		[SerializeField]
		private TextMeshProUGUI expText;
		[SerializeField]
		private Image avatar;
		[SerializeField]
		private Sprite[] spritesRank;
		[SerializeField]
		private Sprite[] spritesAvatar;

		[SerializeField]
		private Sprite[] panelSprites;

		[SerializeField]
		private Image panelImg;

		private Color color3st;

		private void Start()
		{
			// Replaces the serialized panelImg with this object's own Image; a SetData call before
			// Start uses the serialized one.
			panelImg = GetComponent<Image>();
		}

		public void SetData(int dataIndex, ExpLeaderBoardContainer data)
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

			number.text = (dataIndex + 1).ToString();
			int rank = CheckRank(data.exp);
			expText.text = data.exp.ToString();
			// CheckRank returns at least 1, so the lowest badge is element 0.
			imgRank.sprite = spritesRank[rank - 1];
			nameText.text = data.name;
			avatar.sprite = spritesAvatar[data.heroSelected - 1];

		}


		/// <summary>
		/// Starts at rank 1; the first threshold is ExpLevel[0] alone and each later threshold i is
		/// ExpLevel[i] + ExpLevel[i-1]. Every met threshold sets the rank to i + 2 with no early
		/// exit, so the last one met wins. Example with ExpLevel {100, 200, 300}: exp 250 meets 100
		/// only and gives 2, and exp 350 also meets 300 and gives 3. The result ranges from 1 to
		/// Length + 1.
		/// </summary>
		public int CheckRank(int exp)
		{
			int index = 1;
			for (int i = 0; i < CONSTANTS.ExpLevel.Length; i++)
			{
				if (i == 0)
				{
					if (exp >= CONSTANTS.ExpLevel[i])
					{
						index = 2;
					}
				}
				else
				{
					if (exp >= CONSTANTS.ExpLevel[i] + CONSTANTS.ExpLevel[i - 1])
					{
						index = i + 2;
					}
				}
			}
			return index;
		}
	}
}
