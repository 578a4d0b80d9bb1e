using UnityEngine;
using UnityEngine.UI;

public class AchievementVisualization : MonoBehaviour
{
    public Text NameText;
    public Image Icon;

    public void SetInLevelPopUp(Achievement ach, Material greyScale)
    {
        NameText.text = ach.NAME;
        Icon.material = ach.completed ? null : greyScale;
    }
}
