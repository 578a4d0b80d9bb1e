/*
 * Event hub that character components share to request commands and toggle control blocking.
 */
using UnityEngine;

public class CharacterDispatcher : MonoBehaviour
{
	public CommandEvent CommandRequested;
    public BoolEvent ControlBlockToggled;
}
