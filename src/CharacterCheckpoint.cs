/*
 * On touching a runestone-tagged trigger, plays regeneration particles for the missing HP when the
 * stone is not already active, updates the score flag and activates the stone. MoveToCheckpoint
 * places the character just above the active stone.
 */
using UnityEngine;

public class CharacterCheckpoint : MonoBehaviour
{
	public string RunestoneTag;
    public ParticleSystem LifeRegen;
    [ContextMenu("Move To Checkpoint")]
    public void MoveToCheckpoint()
    {
         transform.position = Runestone.ActiveRunestonePos + (Vector3.up * .3f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == RunestoneTag)
        {
            Runestone runeStone = collision.GetComponent<Runestone>();

            if (Runestone.ActiveRunestone != runeStone)
            {
                CharacterHP thisHP = GetComponent<CharacterHP>();
                LifeRegen.Emit(thisHP.MaxHP - thisHP.CurrentHP);
            }

            // Reads ActiveRunestone as it is before runeStone.Activate() below runs.
            if (!Runestone.ActiveRunestone.Default)
            {
                PlayerScore.IsActiveRunestoneDefault = false;
            }
            runeStone.Activate();
        }
    }
}
