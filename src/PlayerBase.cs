/*
 * Declares a nested player status enum on a CharacterController subclass. Its Start and Update
 * bodies are empty.
 */
using UnityEngine;

public class PlayerBase : CharacterController
{
    public enum PlayerStatus
    {
        Standing,
        Running,
        MovingLeft,
        MovingRight,
        MovedToTarget,
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
