/*
 * Connects three toggles to three leaderboard frames, showing a frame while its toggle is on and
 * hiding it when off. The listeners are added in Start, so toggle changes before Start do not
 * reach the frames.
 */
namespace BRITEVEX.UI.LeaderBoardDialog
{
	using BRITEVEX.UISystem;
	using UnityEngine;
	using UnityEngine.UI;

	public class LeaderBoardDialog : UISystemScreen
	{
		[SerializeField]
		private Toggle toogleExp;

		[SerializeField]
		private Toggle toogleGold;

		[SerializeField]
		private Toggle toogleTour;

		[SerializeField]
		private FrameExp frameExp;

		[SerializeField]
		private FrameCoin frameCoin;

		[SerializeField]
		private FrameTour frameTour;

		private void Start()
		{
			toogleExp.onValueChanged.AddListener((on) =>
			{
				if (on)
				{
					// Goes through FrameExp.Show instead of SetActive so that a skipped or failed
					// fetch is started again.
					frameExp.Show();
				}
				else
				{
					frameExp.gameObject.SetActive(false);
				}
			});
			toogleGold.onValueChanged.AddListener((on) =>
			{
				if (on)
				{
					frameCoin.gameObject.SetActive(true);
				}
				else
				{
					frameCoin.gameObject.SetActive(false);
				}
			});

			toogleTour.onValueChanged.AddListener((on) =>
			{
				if (on)
				{
					frameTour.gameObject.SetActive(true);
				}
				else
				{
					frameTour.gameObject.SetActive(false);
				}
			});
		}

	}
}
