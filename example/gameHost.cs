// The start: a console program doing the Unity host's part and no more. It loads titleScene,
// builds each scene a script loads (its objects, scripts and the fields they read), takes typed
// commands, runs frames and prints the screen. In gameScene, "end YOU USA" stands in for the
// game's play, which the sources don't hold.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class gameHost
{
    static string shownURL;

    static void Main ()
    {
        begin ();
        Console.Write (screen ());
        string line;
        while (!Application.quitting () && (line = Console.ReadLine ()) != null)
            Console.Write (run (line) ?? screen ());
    }

    // A new start, on the title.
    public static void begin ()
    {
        shownURL = null;
        Engine.begin (build, "titleScene");
    }

    static T part<T> (string name) where T : Component, new () { return new GameObject (name).AddComponent<T> (); }

    // A script on its own object, with an AudioSource for the scripts that take one.
    static T script<T> (string name) where T : Component, new ()
    {
        GameObject o = new GameObject (name);
        o.AddComponent<AudioSource> ();
        return o.AddComponent<T> ();
    }

    static AudioClip clip (string name) { return new AudioClip { name = name }; }

    // Builds a scene's objects, as the engine does from the scene file.
    static void build (string scene)
    {
        switch (scene) {
        case "titleScene":
            part<titleController> ("title").transform.position = new Vector3 (640, 360, 0);
            part<scrollBG> ("background").transform.position = new Vector3 (2080, 360, 0);
            script<sceneManager2> ("buttons").sound1 = clip ("click");
            break;
        case "Asobikata":
            Image page = part<Image> ("page");
            page.sprite = Resources.Load<Sprite> ("asobi-0");
            script<sceneManager2> ("buttons").img = page;
            break;
        case "HiScore":
            hiScoreLoader hi = script<hiScoreLoader> ("hiScore");
            for (int i = 0; i < 5; i++) hi.scoreT[i] = part<Text> ("rank" + (i + 1));
            hi.shiainoT = part<Text> ("shiai");
            script<sceneManager2> ("buttons");
            break;
        case "Config":
            ConfigButton config = script<ConfigButton> ("config");
            config.openT = part<Text> ("open");
            config.InitT = part<Text> ("init");
            config.ShiaiT = part<Text> ("shiai");
            script<sceneManager2> ("buttons");
            break;
        case "Oyagime":
            oyagimeController oya = script<oyagimeController> ("oyagime");
            oya.dise = part<Rigidbody> ("dise").gameObject;
            oya.StartYou = part<Image> ("StartYou");
            oya.StartUsa = part<Image> ("StartUsa");
            oya.sound1 = clip ("click");
            break;
        case "gameScene":
            script<gameMain> ("game");
            break;
        case "GameOver":
            GameOverController over = script<GameOverController> ("gameOver");
            over.usagisan = part<Animator> ("usagisan").gameObject;
            over.youyou = part<Animator> ("youyou").gameObject;
            over.youScoreT = part<Text> ("youScore");
            over.usaScoreT = part<Text> ("usaScore");
            over.info = part<Text> ("info");
            over.comment = part<Text> ("comment");
            over.WinYou = part<Image> ("WinYou");
            over.WinUsa = part<Image> ("WinUsa");
            over.WinDraw = part<Image> ("WinDraw");
            for (int i = 0; i < 5; i++) over.Stage[i] = new GameObject ("stage" + i);
            over.sound1 = clip ("end");
            over.sound2 = clip ("click");
            break;
        }
    }

    // One typed command, then its frames: a button handler's name, "esc", "wait S", or in
    // gameScene "end YOU USA". One it doesn't know is answered, and changes nothing.
    public static string run (string line)
    {
        string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
        double seconds;
        int you, usa;
        if (w.Length == 2 && w[0] == "wait" && double.TryParse (w[1], out seconds) && seconds >= 0 && seconds <= 3600) {
            for (int i = 0; i < Math.Round (seconds / Time.deltaTime); i++) Engine.frame ();
            return null;
        }
        if (w.Length == 1 && w[0] == "esc") Input.press (KeyCode.Escape);
        else if (w.Length == 3 && w[0] == "end" && Engine.sceneName () == "gameScene" && int.TryParse (w[1], out you) && int.TryParse (w[2], out usa))
            gameMain.gameEnd (you, usa);
        else if (w.Length != 1 || !press (w[0])) return "unknown command: " + line + "\n";
        Engine.frame ();
        return null;
    }

    // Presses a button: calls its handler on the scene's script that has it.
    static bool press (string handler)
    {
        foreach (MonoBehaviour b in Engine.sceneObjects ().Where (o => o.activeSelf).SelectMany (o => o.GetComponents<MonoBehaviour> ())) {
            MethodInfo m = b.GetType ().GetMethod (handler, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (m == null) continue;
            m.Invoke (b, null);
            return true;
        }
        return false;
    }

    // The scene's name, then each active object with what it shows.
    public static string screen ()
    {
        StringBuilder s = new StringBuilder ("[" + Engine.sceneName () + "]\n");
        foreach (GameObject o in Engine.sceneObjects ().Where (o => o.activeSelf)) {
            List<string> shown = o.GetComponents<Text> ().Where (t => t.text != "").Select (t => t.text.Replace ("\n", " ")).ToList ();
            if (!o.transform.position.Equals (new Vector3 ())) shown.Add (o.transform.position.ToString ());
            Image image = o.GetComponent<Image> ();
            if (image != null && image.enabled) shown.Add ("on " + (image.sprite == null ? "" : image.sprite.name));
            Animator animator = o.GetComponent<Animator> ();
            if (animator != null) shown.AddRange (animator.setFlags ());
            AudioSource audio = o.GetComponent<AudioSource> ();
            if (audio != null && audio.played != null) shown.Add ("played " + audio.played.name);
            if (shown.Count > 0 || o.GetComponents<Component> ().Length == 1) s.AppendLine ((o.name + ": " + string.Join (" | ", shown)).TrimEnd (' ', ':'));
        }
        // A URL opened since the last screen.
        if (Application.openedURL () != shownURL) s.AppendLine ("opened " + (shownURL = Application.openedURL ()));
        if (Application.quitting ()) s.AppendLine ("quit");
        return s.ToString ();
    }
}
