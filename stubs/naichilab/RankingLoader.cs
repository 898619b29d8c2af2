// Small working replacement for naichilab's ranking package loader and its online ranking
// server, which can't be had here: each board keeps the scores posted to it in memory for the
// run, and the list shows them as RankingNode rows in the current scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace naichilab
{
    public class RankingLoader
    {
        static RankingLoader instance = new RankingLoader ();
        // The server's part: the scores of each board (0: 8 matches, 1: 3 matches).
        Dictionary<int, List<int>> boards = new Dictionary<int, List<int>> ();
        List<GameObject> rows = new List<GameObject> ();

        public static RankingLoader Instance { get { return instance; } }

        // A score above 0 is posted; 0 only looks. Then the board is shown, best first.
        public void SendScoreAndShowRanking (int score, int boardId)
        {
            if (!boards.ContainsKey (boardId)) boards[boardId] = new List<int> ();
            if (score > 0) boards[boardId].Add (score);
            foreach (GameObject row in rows) row.SetActive (false);
            rows.Clear ();
            int no = 1;
            foreach (int s in boards[boardId].OrderByDescending (s => s)) {
                GameObject row = new GameObject ("ranking");
                RankingNode node = row.AddComponent<RankingNode> ();
                node.NoText = row.AddComponent<Text> ();
                node.NameText = row.AddComponent<Text> ();
                node.ScoreText = row.AddComponent<Text> ();
                node.NoText.text = (no++).ToString ();
                // There is no name entry, so every sender has one name.
                node.NameText.text = "you";
                node.ScoreText.text = s.ToString ();
                rows.Add (row);
            }
        }
    }
}
