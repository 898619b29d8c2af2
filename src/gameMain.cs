using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Controller of gameScene. The end of a game hands both final points to gameEnd, which ranks
/// yours into the local top five and loads GameOver, whose GameOverController reads them here.
/// </summary>
public class gameMain : MonoBehaviour
{
    static int youPoint;
    static int usaPoint;
    static bool rankin;
    static bool first;

    public static void gameEnd (int you, int usa) {
        youPoint = you;
        usaPoint = usa;
        // Keys "1".."5" hold the 8-match table and "31".."35" the 3-match one, the best first.
        string table = ConfigButton.retShiai () == 8 ? "" : "3";
        rankin = you > PlayerPrefs.GetInt (table + "5", 0);
        first = you > PlayerPrefs.GetInt (table + "1", 0);
        if (rankin) {
            // The entries below the new one shift down one; the fifth drops off.
            int i = 5;
            while (i > 1 && you > PlayerPrefs.GetInt (table + (i - 1), 0)) {
                PlayerPrefs.SetInt (table + i, PlayerPrefs.GetInt (table + (i - 1), 0));
                i--;
            }
            PlayerPrefs.SetInt (table + i, you);
        }
        PlayerPrefs.Save ();
        SceneManager.LoadScene ("GameOver");
    }

    // 1 when you won, 2 when the rabbit did, 0 on a tie.
    public static int youWin () {
        if (youPoint > usaPoint) return 1;
        if (youPoint < usaPoint) return 2;
        return 0;
    }

    public static int scoreyou () {
        return youPoint;
    }

    public static int scoreusa () {
        return usaPoint;
    }

    public static bool rankIn () {
        return rankin;
    }

    public static bool get1 () {
        return first;
    }
}
