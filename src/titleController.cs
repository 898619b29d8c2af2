using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class titleController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Orbits the point at 45 degrees per second, so one lap takes 8 seconds.
        transform.RotateAround(new Vector3(640f,0f,-160f), transform.up, 45f* Time.deltaTime);
   }

    public void OnClickHomePage() {
        Application.OpenURL("http://www.studio.example");
    }
}
