/*
 * Serves the title-side screens. Each OnClick method loads a named scene, opens a web page, shows
 * the online ranking or steps through the help images. OnClickOyagime plays the button sound and,
 * through TimeWait, sets exitScene one second later; Update then loads Oyagime on its next frame,
 * so the sound is heard before the scene changes. Escape quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class sceneManager2 : MonoBehaviour
{
    public Image img;
    int page;
    string fn;
    public AudioClip sound1;
    AudioSource buttonSound;
    /// <summary>
    /// Set only by TimeWait and cleared in Update just before the load, so one click leads to one
    /// load of Oyagime.
    /// </summary>
    bool exitScene;

    // Start is called before the first frame update
    void Start()
    {
        page = 0;
        buttonSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // escape
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
            return;
        }
        if (exitScene) {
            exitScene = false;
            SceneManager.LoadScene("Oyagime");
        }
    }

    public void OnClickOyagime() {
        buttonSound.PlayOneShot(sound1);
        StartCoroutine(TimeWait(1f));
    }

    IEnumerator TimeWait(float tm) {
        yield return new WaitForSeconds(tm);
        exitScene = true;
    }

    public void OnClickAsobi() {
        SceneManager.LoadScene("Asobikata");
    }

    public void OnClickX() {
        SceneManager.LoadScene("titleScene");
    }

    public void OnClickNext() {

        // page starts at 0 in Start and cycles 0, 1, 2, 0, so the first click shows "asobi-1".
        page++;
        if (page > 2) {
            page = 0;
        }
        switch (page) {
            case 0:
                fn = "asobi-0";
                break;
            case 1:
                fn = "asobi-1";
                break;
            case 2:
                fn = "asobi-2";
                break;
        }

        // Loads the sprite by name from a Resources folder.
        img.sprite = Resources.Load<Sprite>(fn);
    }

    public void OnClickUrlLink() {
        Application.OpenURL("http://www.studio.example/privacy.html");
    }

    public void OnClickHiScore() {
        SceneManager.LoadScene("HiScore");
    }

    public void OnClickX_Hi() {
        SceneManager.LoadScene("titleScene");
    }
    public void OnClickOption() {
        SceneManager.LoadScene("Config");
    }
    public void OnClickX_Op() {
        SceneManager.LoadScene("titleScene");
    }

    public void OnClickX_OnlineLanking() {
        // The saved shiai value picks the second argument: 8, the default, gives 0, and any other
        // value gives 1. The first argument is always 0.
        if (PlayerPrefs.GetInt("shiai", 8) == 8) {
            naichilab.RankingLoader.Instance.SendScoreAndShowRanking(0, 0);
        } else {
            naichilab.RankingLoader.Instance.SendScoreAndShowRanking(0, 1);
        }
    }
}
