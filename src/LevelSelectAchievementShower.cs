using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows the specific Achievements for a level - should only be present in a levelSelect scene.
/// </summary>
public class LevelSelectAchievementShower : MonoBehaviour
{
    public LevelSelectUI lvlSelect;
    public List<AchievementVisualization> AchievementVisualizers;
    public Image PopUpBgrFade;
    public bool showing;
    public Text worldName;
    public Text StageName;
    //The Startscenes come with a concept of LevelID which the levels don't have
    //using both cases in the ShowInfo depending on in game or not
    public Material greyScaleMaterial;

    /// <summary>
    /// Shows info but in a version that pulls info from the game scene instead
    /// </summary>

    public void ShowInfoFromGameScene()
    {
        // The info comes from the level's LevelManager instead of a LevelUIElement, since the game
        // scenes have no LevelSelectUI.
        List<Achievement> achis = AchievementManager.INSTANCE.GetStarAchievements(LevelManager.Instance.LevelID);
        // AchievementVisualizers is indexed by achis, so it must not hold more than three entries.
        if (achis.Count == 3)
        {
            showing = true;
                PopUpBgrFade.gameObject.SetActive(true);
                StageName.text = LevelManager.Instance.SubTitle.GetComponent<Text>().text;
                worldName.text = LevelManager.Instance.Title.text;
                for (int i = 0; i < (AchievementVisualizers.Count); i++)
                {
                    AchievementVisualizers[i].SetInLevelPopUp(achis[i], greyScaleMaterial);
                }

                }
            else
            {
                Debug.LogWarning("This level didn't have 3 level specific achievements - no info displayed");
            }
        
    }
    public void ShowInfo(LevelUIElement ele)
    {
        if (lvlSelect == null)
        {
            lvlSelect = FindObjectOfType<LevelSelectUI>();
        }
        if(ele.achievements.Count == 3)
        {
            showing = true;
            PopUpBgrFade.gameObject.SetActive(true);
            StageName.text = ele.Subtitle.GetComponent<Text>().text;
            worldName.text = lvlSelect.HeaderText.text;
            worldName.text += ' ';
            // Appends a Roman-style numeral made of I's, e.g. ID 2 gives "III". Only values up to
            // about III read correctly.
            for (int i = 0; i < ele.ID + 1; i++)
            {
                worldName.text += "I";
            }
            for (int i = 0; i < AchievementVisualizers.Count; i++)
            {
                AchievementVisualizers[i].SetInLevelPopUp(ele.achievements[i],greyScaleMaterial);
            }
            
        }
        else
        {
            Debug.LogWarning("This level didn't have 3 level specific achievements - no info displayed");
        }
        
    }

    public void RemoveInfo()
    {
        PopUpBgrFade.gameObject.SetActive(false);
        showing = false;
    }
}
