/*
 * On start, fills Format with an empty string and Application.version, so the text begins with a
 * space before "v.".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RuntimeVersionInfo : MonoBehaviour
{
    public Text VersionText;
    public string Format = "{0} v.{1}";

    void Start()
    {
        string type = String.Empty;
        VersionText.text = String.Format(Format, type, Application.version);
    }
}
