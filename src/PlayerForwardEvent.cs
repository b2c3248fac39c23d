/*
 * Trigger relay on the player's front collider. It reads the other collider's layer and turns
 * enemies, water, referees and the kick line into the matching PlayerController hazard or kick
 * call.
 */
using RProject;
using UnityEngine;

public class PlayerForwardEvent : MonoBehaviour
{
    public PlayerController playerController;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            // The EnemyController is taken from the collider's parent, and only a living enemy
            // trips the player.
            EnemyController enemy = other.transform.parent.gameObject.GetComponent<EnemyController>();
            if (enemy != null && enemy.isAlive())
            {
                playerController.PlayerFall();
            }
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            playerController.PlayerSlide();
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Referee"))
        {
            // The RefereeController sits on the collider's own object, and both the referee and
            // the player are notified.
            RefereeController referee = other.gameObject.GetComponent<RefereeController>();
            if (referee != null)
            {
                referee.PlayerAmercement();
                playerController.PlayerAmercement();
            }
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Kickline"))
        {
            playerController.PlayerKicking();
        }
    }
}
