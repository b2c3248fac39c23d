/*
 * Singleton that keeps a player reference; Init has an empty body.
 */
using UnityEngine;

public class GameController : Singleton<GameController>
{
    PlayerMain player;

    public void Init()
    {
    }
}
