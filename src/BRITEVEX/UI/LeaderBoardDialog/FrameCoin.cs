/*
 * Gold leaderboard tab. It reads the Gold node from Firebase Realtime Database through a
 * transaction and turns each entry with a name and score into a CoinLeaderBoardContainer. It then
 * sorts the list and, as the scroller's delegate, feeds at most 30 rows to an EnhancedScroller.
 * The loaded flag stops Start and Show from fetching twice, and with no connection Start shows the
 * need-internet text instead.
 */
using Firebase.Database;
using Firebase.Extensions;
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;

namespace BRITEVEX.UI.LeaderBoardDialog
{
    public class FrameCoin : MonoBehaviour, IEnhancedScrollerDelegate
    {
        private List<CoinLeaderBoardContainer> _data;
        public EnhancedScroller myScroller;
        public LeaderBoardCoinCellView leaderboardCoinCellViewPrefabs;
        [SerializeField] private GameObject panelLoading;
        [SerializeField] private GameObject textNeedInternet;
        bool loaded;

        void Start()
        {
            if (loaded) { return; }
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GetListCoin();
                panelLoading.SetActive(true);
                // loaded is set before the fetch finishes; a failed fetch clears it, so Show
                // retries.
                loaded = true;
            }
            else { textNeedInternet.gameObject.SetActive(true); }
        }

        /// <summary>
        /// Fetches only when nothing is loaded or loading and a connection exists; the panel is
        /// activated either way.
        /// </summary>
        public void Show()
        {
            if(loaded==false && Application.internetReachability != NetworkReachability.NotReachable)
            {   GetListCoin();
                panelLoading.SetActive(true);
                loaded=true;
                textNeedInternet.gameObject.SetActive(false);
            }
            gameObject.SetActive(true);
        }
        private void OpenScroller()
        {
            // Setting the delegate before ReloadData makes the scroller ask this class for the
            // cell count, sizes and views.
            myScroller.Delegate = this;
            myScroller.ReloadData();
            panelLoading.SetActive(false);
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            // Returns 0 rows before the first fetch. With 45 entries, only the first 30 after
            // sorting appear.
            return _data == null ? 0 : Mathf.Min(30, _data.Count);
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return 100;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            var cellView = scroller.GetCellView(leaderboardCoinCellViewPrefabs) as LeaderBoardCoinCellView;
            cellView.SetData(dataIndex, _data[dataIndex]);
            return cellView;
        }

        public void GetListCoin()
        {
            Debug.Log("test leaderboard");
            _data = new List<CoinLeaderBoardContainer>();
            DatabaseReference reference =
    Firebase.Database.FirebaseDatabase.DefaultInstance
                  .GetReference("Gold");

            // The callback only reads the node and returns the same mutableData unchanged as its
            // success result.
            reference.RunTransaction(mutableData =>
            {
                // The database may run this more than once, so each run starts the list afresh.
                _data.Clear();
                // Any shape other than a list, or an empty node, gives an empty list, and items
                // that are not dictionaries are skipped.
                var list = mutableData.Value as List<object>;
                if (list == null)
                {
                    list = new List<object>();
                }
             
                foreach (var item in list)
                {
                    if (item is Dictionary<string, object> tempData)
                    {
                        string name = (string)tempData["name"];
                        // The score is parsed from its text form, so any numeric type the database
                        // returns gives an int.
                        int score = int.Parse(tempData["score"].ToString());
                        Debug.Log(score.ToString());
                        CoinLeaderBoardContainer rankDataContainer = new CoinLeaderBoardContainer(name, score);

                        _data.Add(rankDataContainer);
                    }
                }
                return TransactionResult.Success(mutableData);
            }).ContinueWithOnMainThread(task =>
            {
                if (task.Exception != null)
                {
                    Debug.Log(task.Exception.ToString() + '/' + task.Exception.Message);
                    loaded = false;
                    panelLoading.SetActive(false);
                }
                else if (task.IsCompleted)
                {

                    // Sort uses CoinLeaderBoardContainer's own comparison, which sets the ranking
                    // order.
                    _data.Sort();
                    // OpenScroller touches Unity objects, so this runs on the main thread.
                    OpenScroller();
                }
            });

        }
    }
}
