/*
 * Debug overlay that draws an estimated frame rate and adds keyboard shortcuts: W resets global
 * state and reloads scene 0, and Q pauses through the WinState object.
 */
using UnityEngine;

public class GUIJump : MonoBehaviour
{
	public CharacterMoveScript2D moveScript;
	private float frameRate;
    public GameObject SpawnEffect;

    int stuff;
    int fx;
	void OnGUI()
	{
		GUI.Label (new Rect(0, 0, 100, 50), frameRate.ToString());
	}
	// Update is called once per frame
	void Update ()
	{
        // Instant rate from one frame's duration: a 0.02 s frame gives 50.
        frameRate = 1.0f / Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.W))
        {
            WinState WS = GameObject.Find("WinState").GetComponent<WinState>();
            Global.Reset();
            Time.timeScale = 1.0f;
            WS.Pause();
            Application.LoadLevel(0);
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            WinState WS = GameObject.Find("WinState").GetComponent<WinState>();
            WS.Pause();
        }
	}
}
