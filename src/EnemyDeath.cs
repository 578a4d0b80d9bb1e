using UnityEngine;

public class EnemyDeath : MonoBehaviour
{
    public bool dead;

    void Awake()
    {
        GetComponent<CharacterHP>().CharacterDied.AddListener(OnCharacterDied);
    }

    private void OnCharacterDied()
    {
        dead = true;
        AchievementManager.INSTANCE.EnemyDied(GetComponent<EnemyType>().GetMyType());
    }
}
