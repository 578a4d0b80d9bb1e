using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// A script that prints text on the screen using letters from the AchievementShower object
/// </summary>
public class LetterPrinter : MonoBehaviour
{
    public AchievementShower shower;
    public List<Letter> letters;

    public string message;
    public RectTransform start;

    public float distance;

    public bool scaleWithLength;

    public bool WrapToNewRow;

    public bool UseRows;

    public Vector2 NewRowOffset;

    public int lettersBeforeWrap;
    //Collected on start if the scale behavior is wanted.
    public float startLetterSize;
    public float startDistance;
    //Option One for Multiple Rows
    public List<Image> LayoutHolders;
    //Option 2 full layout of new texts reversed
    public GameObject rowOne;
    public GameObject rowTwo;

    void Start()
    {
        letters = new List<Letter>();
        shower = FindObjectOfType<AchievementShower>();
        letters.AddRange(GetComponentsInChildren<Letter>());
        // letters[0] must exist; the first letter's x scale is the reference that every later
        // scale is taken from.
        startLetterSize = letters[0].transform.localScale.x;
        startDistance = distance;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Assumes there are at least as many Letter children as characters in the message, since
    /// letters[k] is indexed without a bounds check.
    /// </summary>
    public void CreateMessage(string TheMessage,bool wobble)
    {
        if (UseRows)
        {
            // Returns each letter's parent to this object before the rows are rebuilt, undoing the
            // previous message's assignment to rowOne or rowTwo.
            for (int i = 0; i < letters.Count; i++)
            {
                letters[i].transform.parent.transform.parent = gameObject.transform;
            }
        }
        
        if (scaleWithLength)
        {
            // The scale drops 1% per character over 16, e.g. 26 characters give 0.90. Past 116
            // characters it would turn zero or negative.
            float sizePercentage = 1f;
            //Decreasing the size of text, 1% at a time
            //This works because the letters often end on same height in y 
            // But this could be implemented to change just y, or even just x if needed
            if (TheMessage.Length > 16)
            {
                //just having the first line stay the same length, 
                //doesn't scale well with how many chars the next row contains
                sizePercentage -= (0.010f * (TheMessage.Length - 16));
            }
            distance = startDistance * sizePercentage;
            for (int i = 0; i < letters.Count; i++)
            {
                letters[i].transform.localScale = new Vector3(startLetterSize * sizePercentage, startLetterSize * sizePercentage, startLetterSize * sizePercentage);
            }
        }
        start.anchoredPosition = Vector2.zero;
        if (!WrapToNewRow)
        {
            // Integer division centres the text, e.g. 7 characters shift the start left by 3 *
            // distance.
            start.anchoredPosition -= new Vector2((TheMessage.Length / 2) * distance, 0);
        }
        else
        {
            start.anchoredPosition -= new Vector2(((TheMessage.Length / 2) - (lettersBeforeWrap / 2)) * distance, 0);
        }
        int k = 0;
        bool WrappedtoNewRow = false;
        for (int i = 0; i < TheMessage.Length; i++)
        {
            // Wraps at the first space after lettersBeforeWrap. The space itself and the following
            // characters go to the second row.
            if (!WrappedtoNewRow && WrapToNewRow && i > lettersBeforeWrap && TheMessage[i] == ' ')
            {
                WrappedtoNewRow = true;
            }
            
            if (UseRows)
            {
                // Passes the wrap flag as partOfLayoutGrid, so with wrapping on the row objects
                // position the letters instead of distance.
                letters[k].Activate(shower.GetSpriteFromChar(TheMessage[i]), i, start.anchoredPosition, distance, wobble,WrapToNewRow);

                k++;
                //Option 2 just a addition of new text that is reversed
                if (!WrappedtoNewRow)
                {
                    letters[k - 1].transform.parent.transform.parent = rowOne.transform;
                }
                else
                {
                    letters[k - 1].transform.parent.transform.parent = rowTwo.transform;
                }
                
            }
            else
            {
                if (!WrappedtoNewRow || !WrapToNewRow)
                {
                    letters[k].Activate(shower.GetSpriteFromChar(TheMessage[i]), i, start.anchoredPosition, distance, wobble,WrapToNewRow);
                    k++;
                    
                }
                else
                {
                    if (WrapToNewRow)
                    {
                        Debug.Log("i: " + i);
                    }
                    
                    // The index is shifted back by lettersBeforeWrap so the second row starts near
                    // the left. The wrap happens at a space rather than exactly at that count, so
                    // the columns may not line up.
                    letters[k].Activate(shower.GetSpriteFromChar(TheMessage[i]), i - lettersBeforeWrap, start.anchoredPosition + NewRowOffset, distance, wobble,WrapToNewRow);
                    k++;
                }
                
            }
        }
    }
    public void RemoveMessage()
    {
        foreach (Letter letter in letters)
        {
            letter.DeActivate();
        }
    }
    public void RemoveLetterSprites()
    {
        foreach (Letter letter in letters)
        {
            letter.RemoveImage();
        }
    }
    /// <summary>
    /// Swaps the glyphs instantly through JustChangeLetter instead of fading them. The scaling here
    /// steps 1.6% per character over 16, e.g. 26 characters give 0.84.
    /// </summary>
    public void NewMessage(string TheMessage, bool wobble)
    {
        if (UseRows)
        {
            for (int i = 0; i < letters.Count; i++)
            {
                letters[i].transform.parent.transform.parent = gameObject.transform;
            }
        }
        // Clears every sprite first, so letter slots beyond the new message's length stay empty.
        RemoveLetterSprites();
       
        if (scaleWithLength)
        {
            float sizePercentage = 1f;
            //Decreasing the size of text, 1.6% at a time
            //This works because the letters often end on same height in y 
            // But this could be implemented to change just y, or even just x if needed
            if (TheMessage.Length > 16)
            {
                //just having the first line stay the same length, 
                //doesn't scale well with how many chars the next row contains
                sizePercentage -= (0.016f * (TheMessage.Length - 16));
            }
            distance = startDistance * sizePercentage;
            for (int i = 0; i < letters.Count; i++)
            {
                letters[i].transform.localScale = new Vector3(startLetterSize * sizePercentage, startLetterSize * sizePercentage, startLetterSize * sizePercentage);
            }
        }
        start.anchoredPosition = Vector2.zero;
        // Unlike CreateMessage, the wrap is not taken into account when centring.
        start.anchoredPosition -= new Vector2((TheMessage.Length / 2) * distance, 0);
        int k = 0;
        bool WrappedtoNewRow = false;
        for (int i = 0; i < TheMessage.Length; i++)
        {
            
            if (!WrappedtoNewRow && WrapToNewRow && i > lettersBeforeWrap && TheMessage[i] == ' ')
            {
                WrappedtoNewRow = true;
                Debug.Log(i);
            }
            
            if (UseRows)
            {
                letters[k].JustChangeLetter(shower.GetSpriteFromChar(TheMessage[i]), i, start.anchoredPosition, distance, wobble, WrapToNewRow);

                k++;
                //Option 2 just a addition of new text that is reversed
                if (!WrappedtoNewRow)
                {
                    letters[k - 1].transform.parent.transform.parent = rowOne.transform;
                }
                else
                {
                    letters[k - 1].transform.parent.transform.parent = rowTwo.transform;
                }
   
            }
            else
            {
                if (!WrappedtoNewRow || !WrapToNewRow)
                {
                    letters[k].JustChangeLetter(shower.GetSpriteFromChar(TheMessage[i]), i, start.anchoredPosition, distance, wobble, WrapToNewRow);
                    k++;

                }
                else
                {
                    if (WrapToNewRow)
                    {
                        Debug.Log("i: " + i);
                    }

                    letters[k].JustChangeLetter(shower.GetSpriteFromChar(TheMessage[i]), i - lettersBeforeWrap, start.anchoredPosition + NewRowOffset, distance, wobble, WrapToNewRow);
                    k++;
                }

            }
        }
    }

    public void Shake()
    {
        Screenshake.INSTANCE.MediumShake();
    }
}
