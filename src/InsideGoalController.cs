/*
 * When a collider whose name exactly matches a fixed object name enters this trigger, the main
 * character scores a goal.
 */
using UnityEngine;

public class InsideGoalController : MonoBehaviour
{

    public GoalController goalController;

    void OnTriggerEnter(Collider other)
    {
        if( other.name == "Player@Player_skin")
        {
            SingletonMono<GameManager>.instance.mainCharacterController.GoalGoalGoal();
        }
    }
}
