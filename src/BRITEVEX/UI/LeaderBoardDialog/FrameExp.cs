/*
 * Loads the experience leaderboard from the Firebase Realtime Database node "Leaders" and lists
 * it, highest exp first, in a scroller of at most 30 rows. Start or Show calls GetListExp when a
 * network is reachable and turns on the loading panel. The Firebase continuation runs on the main
 * thread: on success it sorts _data and OpenScroller fills the scroller, and on failure it hides
 * the panel and clears loaded. The class is also the scroller delegate, with a fixed row height of
 * 100.
 */
namespace BRITEVEX.UI.LeaderBoardDialog
{
	using EnhancedUI.EnhancedScroller;
	using Firebase.Extensions;
	using System.Collections.Generic;
	using UnityEngine;

	public class FrameExp : MonoBehaviour, IEnhancedScrollerDelegate
	{
		private List<ExpLeaderBoardContainer> _data;

		public EnhancedScroller myScroller;
		public LeaderBoardExpCellView leaderboardExpCellViewPrefabs;

        [SerializeField]
        private GameObject panelLoading;
        [SerializeField]
        private GameObject textNeedInternet;
        /// <summary>
        /// Set as soon as a fetch starts, so neither Start nor Show starts a second one; it stays
        /// false while there is no connection and is cleared when a fetch fails, so a later Show
        /// can retry.
        /// </summary>
        private bool loaded;

        private void Start()
        {
            if (loaded)
            {
                return;
            }
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GetListExp();
                panelLoading.SetActive(true);
                loaded = true;
            }
            else
            {
                // Only the notice is shown here; loaded stays false so a later Show can fetch.
                textNeedInternet.gameObject.SetActive(true);
            }

        }

        public void Show()
        {
            // This fetches when the panel is shown before its Start, or when Start found no
            // connection or the last fetch failed.
            if (!loaded)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    GetListExp();
                    panelLoading.SetActive(true);
                    loaded = true;
                    // Hides the notice that Start may have shown when there was no connection.
                    textNeedInternet.gameObject.SetActive(false);
                }
            }

            this.gameObject.SetActive(true);

        }

        private void OpenScroller()
        {
            Debug.Log(_data.Count);
            // The delegate is assigned only after the data are sorted, so ReloadData builds rows
            // from the final list.
            myScroller.Delegate = this;
            myScroller.ReloadData();
            panelLoading.SetActive(false);
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            // Example: 45 entries show only the top 30; 12 entries show all 12.
            return Mathf.Min(30, _data.Count);
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return 100f;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            LeaderBoardExpCellView cellView = scroller.GetCellView(leaderboardExpCellViewPrefabs) as LeaderBoardExpCellView;
            // dataIndex is also the row's place in the ranking, which the cell uses for its number
            // and colours.
            cellView.SetData(dataIndex, _data[dataIndex]);
            return cellView;
        }

        public void GetListExp()
        {
            Debug.Log("test leaderboard");
            _data = new List<ExpLeaderBoardContainer>();

            Firebase.Database.DatabaseReference reference = Firebase.Database.FirebaseDatabase.DefaultInstance.GetReference("Leaders");
            // The transaction body only reads the node and returns it unchanged with Success; it
            // may run more than once, so each run clears _data first.
            reference.RunTransaction(mutableData =>
            {
                _data.Clear();
                // If the node is missing or not stored as a list, the as-cast yields null and no
                // rows are added.
                List<System.Object> leaders = mutableData.Value as List<System.Object>;

                if (leaders == null)
                {
                    leaders = new List<System.Object>();
                }

                foreach (var item in leaders)
                {
                    // Entries that are not dictionaries are skipped; a score or hero value outside
                    // the int range makes int.Parse throw.
                    if (item is Dictionary<string, System.Object>)
                    {
                        string name = (string)((Dictionary<string, System.Object>)item)["name"];
                        int exp = int.Parse(((Dictionary<string, System.Object>)item)["score"].ToString());
                        int heroChoose = int.Parse(((Dictionary<string, System.Object>)item)["heroimg"].ToString());
                        Debug.Log(exp.ToString());
                        ExpLeaderBoardContainer container = new ExpLeaderBoardContainer(name, exp, heroChoose);
                        _data.Add(container);
                        Debug.Log(name.ToString());
                    }
                }


                return Firebase.Database.TransactionResult.Success(mutableData);
            }).ContinueWithOnMainThread(task =>
            {
                // A failed fetch leaves the scroller untouched and allows Show to try again.
                if (task.Exception != null)
                {
                    Debug.Log(task.Exception.ToString() + '/' + task.Exception.Message);
                    loaded = false;
                    panelLoading.SetActive(false);
                }
                else if (task.IsCompleted)
                {
                    // Sorts with ExpLeaderBoardContainer.CompareTo, which is descending: exp 120,
                    // 300, 50 becomes 300, 120, 50.
                    _data.Sort();
                    OpenScroller();
                }
            });

        }

    }
}
