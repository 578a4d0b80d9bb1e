/*
 * Contract for sharing text, or text with an image file path, as coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface SimpleNativeSharingHandler
{
    IEnumerator ShareText(string message);
    IEnumerator ShareTextAndImage(string imagePath, string message);
}
