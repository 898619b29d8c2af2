/*
 * Holds the number, name and score Text labels of one ranking row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace naichilab
{
    public class RankingNode : MonoBehaviour
    {
        public Text NoText, NameText, ScoreText;
    }
}
