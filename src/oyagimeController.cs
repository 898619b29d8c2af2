/*
 * Rolls a physics die to decide who starts, then loads gameScene. Once OnClick sets onUpdate,
 * Update walks through the Scene states. StartWait waits half a second through TimeWait. DiseStart
 * turns on gravity, lifts and spins the die, and pushes it with torque. GameStart waits for the
 * rigidbody to sleep and then reads its resting angles. A recognised face shows StartYou or
 * StartUsa, sets youroya and moves on to GameStart2 after one second; an unrecognised angle rolls
 * the die again. notWait gates each state so that its one-time action runs only once per entry.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class oyagimeController : MonoBehaviour
{
    public GameObject dise;
    public Image StartYou;
    public Image StartUsa;

    Rigidbody rb;
    enum Scene
    {
        StartWait, DiseStart, GameStart, GameStart2
    }

    private Scene Sc;
    private bool notWait;
    private bool notWait2;
    private bool onUpdate;
    /// <summary>
    /// Static, so getOyaoya can still read the result after LoadScene replaces this object; Start
    /// resets it to true on each entry to the scene.
    /// </summary>
    private static bool youroya;
    public AudioClip sound1;
    AudioSource buttonSound;
    // Start is called before the first frame update
    void Start()
    {
        rb = dise.GetComponent<Rigidbody>();
        rb.useGravity = false;
        notWait = true;
        onUpdate = false; 
        // With no completed roll, getOyaoya reports true.
        youroya = true;
        StartYou.enabled = false;
        StartUsa.enabled = false;
        buttonSound = GetComponent<AudioSource>();

    }

    public void OnClick() {

        buttonSound.PlayOneShot(sound1);
        // Until this runs, Update returns before the state switch, so the die stays still.
        onUpdate = true;
    }

    // Update is called once per frame
    void Update() {

        // escape
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
            return;
        }
        if (!onUpdate) return;

        // Sc is never set in Start, so it begins at the enum default, StartWait.
        switch (Sc) {
            case Scene.StartWait:

                if (notWait) {
                    // Cleared before the coroutine starts so that later frames in StartWait do not
                    // start another wait; TimeWait sets it back to true and switches to DiseStart.
                    notWait = false;
                    StartCoroutine(TimeWait(Scene.DiseStart, 0.5f));
                }

                break;
            case Scene.DiseStart:

                if (notWait) {

                rb.useGravity = true;
                float rx = UnityEngine.Random.Range(0f, 180f);
                float ry = UnityEngine.Random.Range(0f, 180f);
                float rz = UnityEngine.Random.Range(0f, 180f);

                float rp = UnityEngine.Random.Range(0f, 1.5f);

                Vector3 trs = rb.transform.position;
                // rp raises the die by 0 to 1.5 units; a roll of 0.8 from y = 2 drops it from y =
                // 2.8.
                trs.y = trs.y + rp;

                rb.transform.position = trs;
                rb.transform.Rotate(new Vector3(rx, ry, rz));
                rb.AddTorque(Vector3.forward * 10f);

                notWait = false;
                Sc = Scene.GameStart;
                }

                break;
            case Scene.GameStart:

                // IsSleeping turns true only after the die has come to rest, so this state waits
                // frame after frame until then.
                if (rb.IsSleeping()) {

                // Rounded to whole degrees because the face table compares exact 0, 90, 180 and
                // 270; a rest angle of 89.6 becomes 90, and one of 359.99 becomes 0.
                int vx = (int)Math.Round(rb.transform.localEulerAngles.x) % 360;
                int vy = (int)Math.Round(rb.transform.localEulerAngles.y) % 360;
                int vz = (int)Math.Round(rb.transform.localEulerAngles.z) % 360;

                // Set back to true so that a reroll finds it ready when DiseStart runs again.
                notWait = true;

                int retIndex = 0;
                // Each pair of angles stands for one resting face. Odd indices 1, 3 and 5 set
                // youroya to false and show StartUsa; even indices 2, 4 and 6 set it to true and
                // show StartYou. For example, vx 0 and vz 180 give index 2. The pairs differ from
                // one another, so at most one of them matches.
                if (vx == 0 && vz == 270) {
                    retIndex = 1;
                    youroya = false;
                    StartUsa.enabled = true;
                }
                if (vx == 0 && vz == 180) {
                    retIndex = 2;
                    youroya = true;
                    StartYou.enabled = true;
                }
                if (vx == 90 && vz == 0) {
                    retIndex = 3;
                    youroya = false;
                    StartUsa.enabled = true;
                }
                if (vx == 270 && vz == 0) {
                    retIndex = 4;
                    youroya = true;
                    StartYou.enabled = true;
                }
                if (vx == 0 && vz == 0) {
                    retIndex = 5;
                    youroya = false;
                    StartUsa.enabled = true;
                }
                if (vx == 0 && vz == 90) {
                    retIndex = 6;
                    youroya = true;
                    StartYou.enabled = true;
                }
                // No listed face matched, so the state returns to DiseStart with notWait already
                // true and the die is rolled again.
                if (retIndex == 0) {
                    Sc = Scene.DiseStart;
                } else {
                    // Keeps the chosen image on screen for one second; TimeWait then sets notWait
                    // and switches to GameStart2.
                    StartCoroutine(TimeWait(Scene.GameStart2, 1.0f));
                }
                }
                break;
            case Scene.GameStart2:

                if (notWait) {
                    // Cleared so that the scene load is requested only once.
                    notWait = false;
                    SceneManager.LoadScene("gameScene");
                }

                break;
        }
    }
    /// <summary>
    /// Waits tm seconds, then sets notWait and the next state in the same step, so Update sees both
    /// changes together.
    /// </summary>
    IEnumerator TimeWait(Scene ssc, float tm) {
        yield return new WaitForSeconds(tm);
        notWait = true;
        Sc = ssc;
    }

    /// <summary>
    /// Returns true when the StartYou outcome was rolled, or when no roll has finished since Start.
    /// </summary>
    public static bool getOyaoya() {
        return youroya;
    }
}
