/*
 * Shows the result screen after a match. Start reads the scores and the winner from gameMain,
 * turns on one of five stage backgrounds according to the player's score, and sets the win, lose
 * or draw animations and banners. When open mode is off, it can also submit the score through
 * naichilab.RankingLoader. A return click plays a sound and starts a two-second coroutine that
 * sets exitScene, and the next Update then clears the animator flags and loads titleScene.
 * Pressing Escape quits the application at any point.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameOverController : MonoBehaviour {

	public GameObject usagisan=null;
	public GameObject youyou = null;
	public Text youScoreT = null;
	public Text usaScoreT = null;
	public Text info = null;
	public Image WinYou = null;
	public Image WinUsa = null;
	public Image WinDraw = null;
	public Text comment = null;

	/// <summary>
	/// Set from gameMain.youWin(): 1 means the player won, 2 means usagisan won, and Start handles
	/// every other value as a draw.
	/// </summary>
	private int youWin = 0;
	public AudioClip sound1 = null;
	public AudioClip sound2 = null;
	/// <summary>
	/// Needs five assigned entries, because Start indexes 0 to 4 and activates exactly one of them.
	/// </summary>
	public GameObject[] Stage = new GameObject[5];
	private AudioSource endSound;

	private bool exitScene = false;

	// Use this for initialization
	void Start () {
		youWin = gameMain.youWin();
		int youPointInt = gameMain.scoreyou();
		int usaPointInt = gameMain.scoreusa();
		youScoreT.text = youPointInt.ToString("0000");
		usaScoreT.text = usaPointInt.ToString("0000");
		comment.color = Color.black;
		endSound = GetComponent<AudioSource> ();

		// The bands run in steps of 200 points. For example, a score of 650 is not below 400 or
		// below 600 but is below 800, so Stage[2] is shown and the comment names 800 as the next
		// threshold. A score of 1000 or more falls to the last branch: Stage[4] and green
		// thank-you text.
		if (youPointInt < 400) {
			Stage[0].SetActive (true);
			Stage[1].SetActive (false);
			Stage[2].SetActive (false);
			Stage[3].SetActive (false);
			Stage[4].SetActive (false);
			comment.text = "400点以上だすと\nステージがかわるよ！";
		} else if (youPointInt >= 400 && youPointInt < 600) {
			Stage[0].SetActive (false);
			Stage[1].SetActive (true);
			Stage[2].SetActive (false);
			Stage[3].SetActive (false);
			Stage[4].SetActive (false);
			comment.text = "600点以上だすと\nステージがかわるよ！";
		} else if (youPointInt >= 600 && youPointInt < 800) {
			Stage[0].SetActive (false);
			Stage[1].SetActive (false);
			Stage[2].SetActive (true);
			Stage[3].SetActive (false);
			Stage[4].SetActive (false);
			comment.text = "800点以上だすと\nステージがかわるよ！";
		} else if (youPointInt >= 800 && youPointInt < 1000) {
			Stage[0].SetActive (false);
			Stage[1].SetActive (false);
			Stage[2].SetActive (false);
			Stage[3].SetActive (true);
			Stage[4].SetActive (false);
			comment.text = "1000点以上だすと\nステージがかわるよ！";
		} else {
			Stage[0].SetActive (false);
			Stage[1].SetActive (false);
			Stage[2].SetActive (false);
			Stage[3].SetActive (false);
			Stage[4].SetActive (true);
			comment.color = Color.green;
			comment.text = "こんなにplayして\nいただき、\nありがとうございます \n ＼(^o^)／";
		}

		// Each branch disables the two banners that do not apply, so exactly one of WinYou, WinUsa
		// and WinDraw stays enabled.
		if (youWin == 1) {
			usagisan.GetComponent<Animator> ().SetBool ("standGakkri",true);
			youyou.GetComponent<Animator> ().SetBool ("standWin",true);
			WinUsa.enabled = false;
			WinDraw.enabled = false;
		} else if (youWin == 2) {
			usagisan.GetComponent<Animator> ().SetBool ("standBanzai",true);
			youyou.GetComponent<Animator> ().SetBool ("standGakkri",true);
			WinYou.enabled = false;
			WinDraw.enabled = false;
		} else {
			usagisan.GetComponent<Animator> ().SetBool ("yurayuraStand",true);
			WinYou.enabled = false;
			WinUsa.enabled = false;
		}

		// A missing "open" key counts as 0, the close mode that ConfigButton shows as "CLOSE".
		int openmode = PlayerPrefs.GetInt ("open", 0);
		// The score goes online only if it ranked in the local high scores, open mode is off, and
		// gameMain.get1() is true. Board 0 is used when the match setting is 8 and board 1 for any
		// other value.
		if (gameMain.rankIn () && openmode == 0) {
			info.text = "端末内ハイスコアにランクイン！";
  			if (gameMain.get1 ()) {
                if (ConfigButton.retShiai () == 8) {
                    naichilab.RankingLoader.Instance.SendScoreAndShowRanking(youPointInt,0);
                } else {
                    naichilab.RankingLoader.Instance.SendScoreAndShowRanking(
                    youPointInt,1);
                }
            }
		}
		endSound.PlayOneShot (sound1);
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
			return;
		}

		// exitScene becomes true only through TimeWait, so this block waits until the delay after
		// a return click has passed.
		if (exitScene) {
			youyou.GetComponent<Animator> ().SetBool ("ojigi", false);
			youyou.GetComponent<Animator> ().SetBool ("yurayuraSit", false);
			youyou.GetComponent<Animator> ().SetBool ("osuwari", false);
			youyou.GetComponent<Animator> ().SetBool ("gattkuri", false);
			youyou.GetComponent<Animator> ().SetBool ("Gatt1", false);
			youyou.GetComponent<Animator> ().SetBool ("Gatt2", false);
			youyou.GetComponent<Animator> ().SetBool ("standOjigi",false);
			youyou.GetComponent<Animator> ().SetBool ("standOjigi",false);
			youyou.GetComponent<Animator> ().SetBool ("standGakkri",false);
			youyou.GetComponent<Animator> ().SetBool ("standWin",false);
			usagisan.GetComponent<Animator> ().SetBool ("osuwari", false);
			usagisan.GetComponent<Animator> ().SetBool ("ueBaibai", false);
			usagisan.GetComponent<Animator> ().SetBool ("yurayuraStand", false);
			usagisan.GetComponent<Animator> ().SetBool ("stand", false);
			usagisan.GetComponent<Animator> ().SetBool ("ojigi", false);
			usagisan.GetComponent<Animator> ().SetBool ("gattkuri", false);
			usagisan.GetComponent<Animator> ().SetBool ("banzai", false);
			usagisan.GetComponent<Animator> ().SetBool ("standOjigi", false);
			usagisan.GetComponent<Animator> ().SetBool ("standBanzai", false);
			usagisan.GetComponent<Animator> ().SetBool ("standGakkri", false);
			SceneManager.LoadScene ("titleScene");
		}
	}

	public void OnClickReturn() {
		endSound.PlayOneShot (sound2);
		StartCoroutine (TimeWait (2f));
	}

	/// <summary>
	/// The scene change happens tm seconds after the click (2 from OnClickReturn), while sound2
	/// plays.
	/// </summary>
	IEnumerator TimeWait(float tm){
		yield return new WaitForSeconds (tm);
		exitScene = true;
	}
}
