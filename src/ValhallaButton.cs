/*
 * On press, opens the achievement screen, storing the current GameConfig state there, then
 * switches to Achievements.
 */
using UnityEngine;

public class ValhallaButton : MonoBehaviour 
{
	public void Pressed()
	{
		AchievementScreen s = FindObjectOfType<AchievementCanvas>().transform.Find ("Achievement Screen").GetComponent<AchievementScreen>();
		s.lastState = GameConfig.state;
		s.gameObject.SetActive(true);
        GameConfig.SetState (GameState.Achievements);
	}
}
