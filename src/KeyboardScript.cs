/*
 * On-screen keyboard that slides its layer in and out with iTween and turns key presses into
 * letters sent through static events. show and hide start a tween and set moving, which blocks
 * further toggles until the tween's completion callback sets showing and clears moving. keyPressed
 * reads the letter from the key's Keyboard_Key_Script, plays the click sound and scale effect, and
 * joins a pending accent or dieresis sign with the next letter before raising onKeyPressed. The
 * case of each letter follows mayuscBlock, which starts true, so letters go out in upper case
 * until blockMayusc is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KeyboardScript : MonoBehaviour
{
    public delegate void Keyboard_key_Pressed(string letter);
    public delegate void Keyboard_onShow();
    public delegate void Keyboard_onHide();
    public delegate void Keyboard_onCompleteShow();
    public delegate void Keyboard_onCompleteHide();

    /// <summary>
    /// Static, so listeners get presses from any keyboard instance; each event is raised only when
    /// at least one listener is attached.
    /// </summary>
    public static event Keyboard_key_Pressed onKeyPressed;
    public static event Keyboard_onShow onShow;
    public static event Keyboard_onHide onHide;
    public static event Keyboard_onCompleteShow onCompleteShow;
    public static event Keyboard_onCompleteHide onCompleteHide;

    public GameObject layer;
    public GameObject shiftBtn;
    public GameObject acentoBtn;
    public GameObject dieresisBtn;

    public List<GameObject> listKeys = new List<GameObject>();
    public List<tk2dTextMesh> letrasArray = new List<tk2dTextMesh>();

    public AudioSource audioSourceKeyboard;
    public AudioClip clipKeyPressed;

    public bool showing = false;
    private bool moving = false;
    /// <summary>
    /// True means letters are sent in upper case; blockMayusc flips it together with the key
    /// labels.
    /// </summary>
    private bool mayuscBlock = true;
    /// <summary>
    /// Set by backgroundClick and consumed by the next layerClick, which then skips its toggle.
    /// </summary>
    private bool typing = false;

    /// <summary>
    /// Vertical distance of the slide: the layer moves up by this on show and down by it on hide.
    /// </summary>
    private float offset = 877f;

    private Keyboard_Key_Script keyController;

    /// <summary>
    /// Pending sign, either empty, "acento" or "dieresis"; it is applied to the next letter key and
    /// then cleared.
    /// </summary>
    private string prevSign;

    private void Start()
    {
        prevSign = string.Empty;
        foreach (var key in listKeys)
        {
            // Fits each key's collider to its sprite's bounds so the touch area matches the drawn
            // key.
            key.GetComponent<BoxCollider>().size = new Vector3(
                key.GetComponent<tk2dSprite>().GetBounds().size.x,
                key.GetComponent<tk2dSprite>().GetBounds().size.y,
                key.GetComponent<tk2dSprite>().GetBounds().size.z);
            key.GetComponent<BoxCollider>().enabled = false;
            key.GetComponent<BoxCollider>().enabled = true;
        }
    }

    private void Update()
    {
    }

    public void show()
    {
        // A slide still running ignores the call; moving is cleared only in completedShow or
        // completedHide.
        if (moving)
            return;
        // Moves the layer up by offset over 0.2 s; iTween then sends completedShow to this object
        // by name, so renaming that method breaks the chain.
        iTween.MoveBy(layer, iTween.Hash("x", 0f, "y", offset, "z", 0f, "easetype", iTween.EaseType.easeInSine, "time", 0.2f, "oncompletetarget", this.gameObject, "oncomplete", "completedShow"));
        moving = true;
        // onShow fires when the slide starts and onCompleteShow when it ends.
        if (onShow != null)
            onShow();
    }

    public void hide()
    {
        if (moving)
            return;
        iTween.MoveBy(layer, iTween.Hash("x", 0f, "y", (offset * -1d), "z", 0f, "easetype", iTween.EaseType.easeInSine, "time", 0.2f, "oncompletetarget", this.gameObject, "oncomplete", "completedHide"));
        moving = true;
        if (onHide != null)
            onHide();
    }

    private void completedShow()
    {
        showing = true;
        moving = false;
        if (onCompleteShow != null)
            onCompleteShow();
    }

    private void completedHide()
    {
        showing = false;
        moving = false;
        if (onCompleteHide != null)
            onCompleteHide();
    }

    public void blockMayusc()
    {
        // When true, the shift sprite returns to its normal look and the labels become lowercase;
        // otherwise the active sprite and uppercase are used. The flag then flips, so the labels
        // and the emitted case stay in step.
        if (mayuscBlock)
        {
            shiftBtn.GetComponent<tk2dSprite>().SetSprite("tecla_shift");
            foreach (var txt in letrasArray)
            {
                txt.text = txt.text.ToLower();
            }
        }
        else
        {
            shiftBtn.GetComponent<tk2dSprite>().SetSprite("tecla_shift_act");
            foreach (var txt in letrasArray)
            {
                txt.text = txt.text.ToUpper();
            }
        }
        mayuscBlock = !mayuscBlock;
    }

    public void keyPressed(tk2dUIItem item)
    {
        // Sign keys only record the sign and light their button; they emit nothing, play no sound
        // and skip the pressed check. Pressing the other sign replaces the first one.
        if (item.transform.GetComponent<Keyboard_Key_Script>().getLetter().Equals("´"))
        {
            prevSign = "acento";
            acentoBtn.GetComponent<tk2dSprite>().SetSprite("tecla_act");
            dieresisBtn.GetComponent<tk2dSprite>().SetSprite("tecla");
            return;
        }

        if (item.transform.GetComponent<Keyboard_Key_Script>().getLetter().Equals("¨"))
        {
            prevSign = "dieresis";
            acentoBtn.GetComponent<tk2dSprite>().SetSprite("tecla");
            dieresisBtn.GetComponent<tk2dSprite>().SetSprite("tecla_act");
            return;
        }

        // pressed stays true until the key's click animation ends (about 0.1 s), so repeated taps
        // within that time are dropped.
        if (item.transform.GetComponent<Keyboard_Key_Script>().blocked || item.transform.GetComponent<Keyboard_Key_Script>().pressed)
            return;

        playAudioKey();
        keyController = item.GetComponent<Keyboard_Key_Script>();
        keyController.pressed = true;
        keyController.efectoClick();

        // With no listener, the sign stays pending and its button stays lit.
        if (onKeyPressed != null)
        {
            acentoBtn.GetComponent<tk2dSprite>().SetSprite("tecla");
            dieresisBtn.GetComponent<tk2dSprite>().SetSprite("tecla");
            Debug.Log("prevSign: " + prevSign);
            string letter = keyController.getLetter();
            // No pending sign: the letter goes out in the current case.
            if (prevSign.Equals(string.Empty))
            {
                if (mayuscBlock)
                    onKeyPressed(letter.ToUpper());
                else
                    onKeyPressed(letter.ToLower());
            }
            else
            {
                if (prevSign.Equals("dieresis"))
                {
                    // Only u takes a dieresis; any other letter is sent unchanged and the sign is
                    // still cleared.
                    if (keyController.getLetter().Equals("u") || keyController.getLetter().Equals("U"))
                    {
                        if (mayuscBlock)
                            letter = "Ü";
                        else
                            letter = "ü";
                    }
                }

                if (prevSign.Equals("acento"))
                {
                    if (keyController.getLetter().Equals("a") 
                        || keyController.getLetter().Equals("e")
                        || keyController.getLetter().Equals("i")
                        || keyController.getLetter().Equals("o")
                        || keyController.getLetter().Equals("u")
                        || keyController.getLetter().Equals("A")
                        || keyController.getLetter().Equals("E")
                        || keyController.getLetter().Equals("I")
                        || keyController.getLetter().Equals("O")
                        || keyController.getLetter().Equals("U"))
                    {
                        Debug.Log("letter: " + letter);
                        letter = keyController.getLetter();
                        // Appends a combining acute accent and normalizes to composed form, so "e"
                        // becomes the single character "é".
                        letter += '\u0301';
                        letter = letter.Normalize();
                        Debug.Log("letter: " + letter);
                    }
                }

                // Case is applied after combining, so "é" is sent as "É" while mayuscBlock is
                // true.
                if (mayuscBlock)
                    onKeyPressed(letter.ToUpper());
                else
                    onKeyPressed(letter.ToLower());

                prevSign = string.Empty;
            }
        }
    }

    public void backgroundClick()
    {
        typing = true;
    }

    public void layerClick()
    {
        // Clicks during a slide are ignored, and one layer click that follows a background click
        // leaves the keyboard where it is.
        if (moving)
            return;
        else if (typing)
        {
            typing = false;
            return;
        }

        if (showing)
            hide();
        else
            show();
    }

    private void playAudioKey()
    {
        audioSourceKeyboard.clip = clipKeyPressed;
        audioSourceKeyboard.Play();
    }

    public bool isMoving()
    {
        return moving;
    }
}
