using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One animated UI letter image. Awake sets default strength and sinSpeed, hides the image at once
/// and starts DoWobble, which loops for the object's life: while wobble is on it bobs the letter on
/// a sine wave around pos every 0.03 real seconds, otherwise it waits 0.15 scaled seconds. Activate
/// fades a sprite in at positionStart plus elementOrder times distance; JustChangeLetter places it
/// the same way but shows it instantly. DeActivate fades the letter out, and RemoveImage also
/// clears the sprite.
/// </summary>
public class Letter : MonoBehaviour
{
    public RectTransform rect;
    public Image img;
    public bool wobble;
    public int element;

    public float sin;
    public float sinSpeed;

    public float timer;
    public float strength;

    public bool active;

    public bool sizing;
    public float sizingLerp;
    float sizingSpeed;

    public Vector2 correctSize;
    public Vector2 overSized;

    public Vector3 pos;

    void Awake()
    {
        // Zero counts as unset, so inspector values of 0 become 3 and 5.2.
        if (strength == 0)
        {
            strength = 3;
        }
        if (sinSpeed == 0)
        {
            sinSpeed = 5.2f;
        }
        sizingSpeed = 0;
        img = GetComponent<Image>();
        rect = GetComponent<RectTransform>();
        img.CrossFadeAlpha(0, 0, true);
        StartCoroutine(DoWobble());
    }

    IEnumerator DoWobble()
    {
        while(true)
        {
            if (wobble)
            {
                // The timer moves by a fixed 0.03 per step; with sinSpeed 5.2 one full bob takes
                // about 1.21 seconds.
                timer += 0.03f;
                sin = Mathf.Sin(timer * sinSpeed);
                // Strength 3 gives a y offset between -3 and +3; x stays at pos.x.
                rect.anchoredPosition = pos + new Vector3(0, sin * strength);
                yield return new WaitForSecondsRealtime(0.03f);
            }
            else
            {
                // A scaled-time wait, so while timeScale is 0 a non-wobbling letter does not start
                // wobbling.
                yield return new WaitForSeconds(0.15f);
            }
        }
    }

    public void Activate(Sprite letter, int elementOrder, Vector3 positionStart, float distance, bool doWobble,bool partOfLayoutGrid)
    {
        // A null sprite returns before any field changes, so the letter keeps its previous look.
        if (letter == null)
        {
            return;
        }
        img.CrossFadeAlpha(1f, 0.05f, true);
        element = elementOrder;
        img.sprite = letter;
        if (!partOfLayoutGrid)
        {
            img.SetNativeSize();
        }
        // Read after SetNativeSize, so outside a layout grid this is the sprite's native size.
        correctSize = rect.sizeDelta;
        overSized = correctSize * 20f;
        sizing = true;
        wobble = doWobble;
        sizingLerp = 0;
        active = true;
        // Offsets the sine phase per letter: element 4 starts at timer 1.0, so neighbours bob out
        // of step.
        timer = element * 0.25f;
        //affects the distance depending on it
        if (!partOfLayoutGrid)
        {
            pos = positionStart;
            // positionStart x -100, distance 40, elementOrder 3 gives x 20.
            pos += new Vector3((elementOrder) * distance, 0);
        }
        else
        {
            // Inside a layout grid, positionStart and distance are ignored and the letter sits at
            // its anchor.
            pos = Vector3.zero;
        }
        
        rect.anchoredPosition = pos;
    }


    /// <summary>
    /// Fades out over 0.5 seconds but keeps the sprite; RemoveImage clears it.
    /// </summary>
    public void DeActivate()
    {
        sizing = true;
        sizingLerp = 0;
        wobble = false;
        active = false;
        img.CrossFadeAlpha(0, 0.5f, true);
    }
    public void RemoveImage()
    {
        if (img.sprite != null)
        {
            img.sprite = null;
        }
        img.CrossFadeAlpha(0, 0, true);
    }
    public void JustChangeLetter (Sprite newLetter, int elementOrder, Vector3 positionStart, float distance,bool doWobble, bool partOfLayoutGrid)
    {
        if (newLetter == null)
        {
            return;
        }
        // Full alpha at once, unlike Activate's 0.05-second fade; sizing and active are left
        // unchanged.
        img.CrossFadeAlpha(1, 0f, true);
        element = elementOrder;
        img.sprite = newLetter;
        wobble = doWobble;
        if (!partOfLayoutGrid)
        {
            img.SetNativeSize();
        }
        timer = element * 0.25f;
        correctSize = rect.sizeDelta;
        if (!partOfLayoutGrid)
        {
            pos = positionStart;
            pos += new Vector3((elementOrder) * distance, 0);
        }
        else
        {
            pos = Vector3.zero;
        }

        rect.anchoredPosition = pos;
    }
}
