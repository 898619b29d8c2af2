/*
 * Reads five saved scores from PlayerPrefs and shows each in the matching scoreT label as text
 * padded to four digits. The saved "shiai" value picks the key set: 8, which is also the default
 * when nothing is stored, reads keys "1" to "5", and any other value reads keys "31" to "35". A
 * missing key reads as 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class hiScoreLoader : MonoBehaviour
{
    public Text[] scoreT = new Text[5];
    int[] score_num = new int[5];
    int ShiaiNo;
    public Text shiainoT;

    // Start is called before the first frame update
    void Start()
    {
        ShiaiNo = PlayerPrefs.GetInt("shiai", 8);
        if (ShiaiNo == 8)
        {
            shiainoT.text = "８試合";
            score_num[0] = PlayerPrefs.GetInt("1", 0); 
            score_num[1] = PlayerPrefs.GetInt("2", 0);
            score_num[2] = PlayerPrefs.GetInt("3", 0); 
            score_num[3] = PlayerPrefs.GetInt("4", 0);
            score_num[4] = PlayerPrefs.GetInt("5", 0);
        }
        else
        {
            shiainoT.text = "３試合";
            score_num[0] = PlayerPrefs.GetInt("31", 0);
            score_num[1] = PlayerPrefs.GetInt("32", 0);
            score_num[2] = PlayerPrefs.GetInt("33", 0);
            score_num[3] = PlayerPrefs.GetInt("34", 0);
            score_num[4] = PlayerPrefs.GetInt("35", 0);
        }

        // ToString("0000") pads with leading zeros to at least four digits, so 42 shows as 0042,
        // while 12345 keeps all five digits.
        scoreT[0].text =score_num[0].ToString("0000");
        scoreT[1].text =score_num[1].ToString("0000");
        scoreT[2].text =score_num[2].ToString("0000"); 
        scoreT[3].text =score_num[3].ToString("0000");
        scoreT[4].text =score_num[4].ToString("0000");
    }
}
