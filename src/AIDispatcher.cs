/*
 * Empty CharacterDispatcher subclass that the jump and turn triggers look for on entering
 * colliders.
 */
using UnityEngine;
using UnityEngine.Events;

public class AIDispatcher : CharacterDispatcher {
}
