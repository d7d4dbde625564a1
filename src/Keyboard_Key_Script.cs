/*
 * One key of the on-screen keyboard: it holds its letter and plays a short press animation. The
 * end of that animation clears pressed, the flag KeyboardScript sets to drop repeated presses.
 */
using UnityEngine;

public class Keyboard_Key_Script : MonoBehaviour
{
    public tk2dTextMesh txtLetter;
    public KeyboardScript keyboardController;
    public string letter;

    [HideInInspector]
    public bool blocked = false;
    [HideInInspector]
    public bool pressed = false;

    private float timePressed = 0.05f;
    private float timeReleased = 0.05f;

    private void Start()
    {
    }

    private void Update()
    {

    }

    public void efectoClick()
    {
        // Scales up to 1.1 over 0.05 s, then a second tween, delayed by the same 0.05 s, scales
        // back to 1, so the effect takes about 0.1 s before onCompleteEfectoClick runs.
        iTween.ScaleTo(
            this.gameObject,
            iTween.Hash(
                "x", 1.1f,
                "y", 1.1f,
                "z", 1f,
                "easetype", iTween.EaseType.easeInSine,
                "time", timePressed));

        iTween.ScaleTo(
            this.gameObject,
            iTween.Hash(
                "x", 1f,
                "y", 1f,
                "z", 1f,
                "easetype", iTween.EaseType.easeInSine,
                "time", timeReleased,
                "delay", timePressed,
                "oncompletetarget", this.gameObject,
                "oncomplete", "onCompleteEfectoClick"));
    }

    private void onCompleteEfectoClick()
    {
        this.pressed = false;
    }

    public string getLetter()
    {
        return letter;
    }
}
