/*
 * Drives one collectible item. It starts drifting left or right at random and bounces between
 * -localAlphaX and localAlphaX on its local x. On any trigger contact it reports the pickup to
 * GameManager and hides itself. ItemController reads and writes its percent field for the weighted
 * pick.
 */
using UnityEngine;
using RProject;

public class ItemObjectController : MonoBehaviour
{
    public ItemType itemType;
    public float percent;
    public int number;
    public float speed;
    public float localAlphaX;

    ItemStatus currentStatus;
    // Use this for initialization
    void Start()
    {
        // With int bounds 2 is excluded, so rnd is 0 or 1, giving an even chance of either
        // direction.
        int rnd = Random.Range(0, 2);
        if (rnd == 0)
        {
            SetStatus(ItemStatus.MoveLeft);
        }
        else
        {
            SetStatus(ItemStatus.MoveRight);
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (currentStatus)
        {
            case ItemStatus.MoveLeft:
                // The direction only flips once the position has reached or passed the bound, so
                // the item can overshoot by up to one frame's movement.
                if (transform.localPosition.x > -localAlphaX)
                {
                    transform.Translate(new Vector3(-speed * Time.deltaTime, 0, 0));
                }
                else
                {
                    SetStatus(ItemStatus.MoveRight);
                }
                break;
            case ItemStatus.MoveRight:
                if (transform.localPosition.x < localAlphaX)
                {
                    transform.Translate(new Vector3(speed * Time.deltaTime, 0, 0));
                }
                else
                {
                    SetStatus(ItemStatus.MoveLeft);
                }
                break;
        }
    }

    public void SetStatus(ItemStatus status)
    {
        currentStatus = status;
    }

    /// <summary>
    /// Any collider entering the trigger counts. HardMode and unlisted types grant nothing but
    /// still hide the item.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        switch (itemType)
        {
            case ItemType.ExtraScore:
                GameManager.instance.SetAllStatus(AllStatus.BallBumpItemExtraScore);
                GameManager.instance.AddBoot(itemType, number);
                break;
            case ItemType.FireBall:
                GameManager.instance.SetAllStatus(AllStatus.BallBumpItemFireBall);
                GameManager.instance.AddBoot(itemType, number);
                break;
            case ItemType.Shield:
                GameManager.instance.SetAllStatus(AllStatus.BallBumpItemShield);
                GameManager.instance.AddBoot(itemType, number);
                break;
            case ItemType.HardMode:
                break;
            default:
                break;
        }
        // Deactivating the item keeps it from being picked up again until ItemController activates
        // it.
        gameObject.SetActive(false);
    }
}
