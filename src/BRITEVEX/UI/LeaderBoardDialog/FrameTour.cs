/*
 * An empty MonoBehaviour whose GameObject the leaderboard dialog switches on and off.
 */
namespace BRITEVEX.UI.LeaderBoardDialog
{
	using UnityEngine;
	using EnhancedUI.EnhancedScroller;
	using UnityEngine.Networking;

	public class FrameTour : MonoBehaviour
	{

	}
}
