using UnityEngine;

public class PlayerDispatcher : CharacterDispatcher
{
}
