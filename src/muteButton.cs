/*
 * On press, calls Muted on the shared AchievementManager.INSTANCE.
 */
using UnityEngine;

public class muteButton : MonoBehaviour 
{
	public void Pressed()
	{
		AchievementManager.INSTANCE.Muted ();
	}
}
