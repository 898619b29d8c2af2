using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Attribute with an empty body that only marks methods. It stores nothing from the type it is
/// given.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}

public class ConfigButton : MonoBehaviour {

	/// <summary>
	/// Static, so the mode and match length stay set across scene loads. Start reloads both from
	/// PlayerPrefs.
	/// </summary>
	static int openmode = 0;
	public Text openT = null;
	public Text InitT = null;
    public Text ShiaiT = null;
	static int ShiaiNo;
    public bool shiai;

	// Use this for initialization
	void Start () {
		openmode = PlayerPrefs.GetInt ("open", 0);
		if (openmode == 0) {
			openT.text = "CLOSE";
		} else {
			openT.text = "OPEN";
		}
		InitT.text = "";
        // Any stored value other than 8 shows as "3". A missing key counts as 8.
        ShiaiNo = PlayerPrefs.GetInt("shiai", 8);
        if(ShiaiNo == 8)
        {
            shiai = true;
            ShiaiT.text = "8";
        }
        else
        {
            shiai = false;
            ShiaiT.text = "3";
        }
	}

	public void OnClickOpenMode(){
		if (openmode == 1) {
			openmode = 0;
			openT.text = "CLOSE";
			PlayerPrefs.SetInt ("open",0);
		} else {
			openmode = 1;
			openT.text = "OPEN";
			PlayerPrefs.SetInt ("open",1);
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Clears only the five score keys for the current match length: "1".."5" when it is 8, and
	/// "31".."35" otherwise.
	/// </summary>
	public void OnClickHiInit(){
		InitT.text = "Initialized";
		if (ShiaiNo == 8) {
		PlayerPrefs.SetInt ("1", 0);
		PlayerPrefs.SetInt ("2", 0);
		PlayerPrefs.SetInt ("3", 0);
		PlayerPrefs.SetInt ("4", 0);
		PlayerPrefs.SetInt ("5", 0);
		} else {
		PlayerPrefs.SetInt ("31", 0);
		PlayerPrefs.SetInt ("32", 0);
		PlayerPrefs.SetInt ("33", 0);
		PlayerPrefs.SetInt ("34", 0);
		PlayerPrefs.SetInt ("35", 0);

		}

		PlayerPrefs.Save ();
	}

    public void OnClickShai()
    {
        if(shiai)
        {
            shiai = !shiai;
            ShiaiNo = 2;
            ShiaiT.text = "3";
            PlayerPrefs.SetInt("shiai", 3);
        }
        else
        {
            shiai = !shiai;
            ShiaiNo = 8;
            ShiaiT.text = "8";
            PlayerPrefs.SetInt("shiai", 8);
        }
        
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Other scenes read the match length through this, from PlayerPrefs ("shiai", a missing key
    /// counting as 8), so it holds before this screen is opened. They compare it with 8 and treat
    /// every other value as the short match.
    /// </summary>
    public static int retShiai()
    {
        return PlayerPrefs.GetInt("shiai", 8);
    }

}
