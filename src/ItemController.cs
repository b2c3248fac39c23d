/*
 * Decides, once per mission, whether to show one of the bonus items and which one. Start totals
 * percents into sumPercent. ApplyNewPercents gives percents[0] to the item that GameManager
 * reports as not enough and hands the other two values to the remaining items in random order.
 * CreateItem then hides every item and, up to maxItems per run, activates one of them through a
 * weighted roll. PlayerReplay resets the per-run count, and LoadMission just calls CreateItem.
 */
using System.Collections.Generic;
using UnityEngine;
using RProject;


public class ItemController : MonoBehaviour
{
    public List<ItemObjectController> itemObjectController;
    public float percent;
    public List<float> percents;
    public float sumPercent;
    public int maxItems;
    /// <summary>
    /// Counts the items shown since the last PlayerReplay; once it reaches maxItems, CreateItem
    /// shows no more.
    /// </summary>
    int currentItems = 0;

    // Use this for initialization
    void Start()
    {
        sumPercent = 0;
        foreach (float p in percents)
        {
            sumPercent += p;
        }
    }

    /// <summary>
    /// Expects at least three items and three percents. Any IndexItemNotEnough value not listed
    /// below leaves the items' percents as they were.
    /// </summary>
    public void ApplyNewPercents()
    {
        IndexItemNotEnough itemIndex = GameManager.instance.indexItemNotEnough;
        switch (itemIndex)
        {
            case IndexItemNotEnough.ExtraScore:
                itemObjectController[0].percent = percents[0];
                // With int bounds the upper one is excluded, so rnd is 1 or 2 and (rnd % 2) + 1 is
                // the other index: rnd 1 gives percents 1 then 2, and rnd 2 gives 2 then 1.
                int rnd = Random.Range(1, 3);
                itemObjectController[1].percent = percents[rnd];
                itemObjectController[2].percent = percents[(rnd % 2) + 1];
                break;
            case IndexItemNotEnough.FireBall:
                itemObjectController[1].percent = percents[0];
                rnd = Random.Range(1, 3);
                itemObjectController[0].percent = percents[rnd];
                itemObjectController[2].percent = percents[(rnd % 2) + 1];
                break;
            case IndexItemNotEnough.Shield:
                itemObjectController[2].percent = percents[0];
                rnd = Random.Range(1, 3);
                itemObjectController[0].percent = percents[rnd];
                itemObjectController[1].percent = percents[(rnd % 2) + 1];
                break;
        }
    }

    public void PlayerReplay()
    {
        currentItems = 0;
    }

    public void LoadMission()
    {
        CreateItem();
    }

    public void CreateItem()
    {
        // An integer roll from 0 to 99 passes when below percent, so percent is the chance in
        // a hundred.
        float chanceCreateObject = Random.Range(0, 100);
        foreach (ItemObjectController item in itemObjectController)
        {
            // Hiding everything first means a call leaves at most one item visible, and none when
            // the roll fails.
            item.gameObject.SetActive(false);
        }

        if (chanceCreateObject < percent && currentItems < maxItems)
        {
            currentItems++;
            GameManager.instance.SetAllStatus(AllStatus.CreateItem);
            int index = 0;
            // Weighted pick over the items' own percents, which ApplyNewPercents deals out of
            // percents: with 50, 30 and 20, a roll of 65 selects index 1. sumPercent is computed
            // only in Start.
            chanceCreateObject = Random.Range(0, sumPercent);
            float cumulativePercent = 0f;
            for (int i = 0; i < percents.Count; i++)
            {
                cumulativePercent += itemObjectController[i].percent;
                if (chanceCreateObject <= cumulativePercent)
                {
                    // If no cumulative sum reaches the roll, index keeps its default of 0.
                    index = i;
                    break;
                }
            }

            itemObjectController[index].gameObject.SetActive(true);
            
        }
    }

}
