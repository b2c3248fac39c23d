/*
 * Hosts the boost shop screen and passes boost changes on to its item rows. Start subscribes to
 * GameManager status changes and to the character's BoostChange, and adds each row's OnBoostChange
 * to this class's own BoostChange event. As a result, one character event refreshes every row.
 * When the status leaves BoostShop, the controller drops both subscriptions and destroys its own
 * object.
 */
using RProject;
using System;
using UnityEngine;

public class BoostViewController : MonoBehaviour
{

    public BoostItemViewController[] arrItemView;

    [HideInInspector]
    public event Action BoostChange;

    private void Start()
    {
        SingletonMono<GameManager>.instance.StatusChange += OnSttGameChange;
        if (SingletonMono<GameManager>.instance.mainCharacterController != null)
        {
            SingletonMono<GameManager>.instance.mainCharacterController.BoostChange += OnBoostChange;
        }

        foreach (BoostItemViewController itemView in arrItemView)
        {
            // Rows are added once here, so each row in arrItemView is refreshed once per character
            // boost change.
            BoostChange += itemView.OnBoostChange;
        }
    }

    public void OnSttGameChange()
    {
        // Any status other than BoostShop tears the screen down. Once destroyed, GuiManager's
        // cached reference compares equal to null, so the next ShowBoost builds a new screen.
        if (SingletonMono<GameManager>.instance.currentStatus != GameStatus.BoostShop)
        {
            SingletonMono<GameManager>.instance.StatusChange-= OnSttGameChange;
            if (SingletonMono<GameManager>.instance.mainCharacterController != null)
            {
                SingletonMono<GameManager>.instance.mainCharacterController.BoostChange -= OnBoostChange;
            }
            if (gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(gameObject);
            }
        }
    }

    public void OnBoostChange()
    {
        // The null check covers the case where there are no rows and nothing has subscribed.
        if (this.BoostChange != null)
        {
            this.BoostChange();
        }
    }

    public void BackClick()
    {
		SingletonMono<GameManager>.instance.SetStatus(GameStatus.Menu);
    }

	public void PlayClick(){
        SingletonMono<GameManager>.instance.PlayerReplay();
        SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.ButtonPlay);
	}

	public void ShowMe(GameStatus parentStt){
		// The banner is shown only when the ad manager reports that it has one.
		if(SingletonMono<RSystem>.instance.admobManager.isHasBanner()){
			SingletonMono<RSystem>.instance.admobManager.ShowBanner();
		}
	}
}
