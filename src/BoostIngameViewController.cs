/*
 * Shows which boosts are in use during play and a slider for the remaining play time. Start copies
 * the main character's used-boost counts into two dictionaries, shows one BoostActive image for
 * each type with a count above zero, and subscribes to the character's BoostChange and the main
 * UI's TimeChange. It then runs both handlers once so the view is current before any event fires.
 * OnDestroy removes both subscriptions when the singletons still report valid.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine.UI;
using RProject;

public class BoostIngameViewController : MonoBehaviour {

	public Image[] BoostActive;

	public Slider slider;

	Dictionary<ItemType, int> dicTotalBoots;

	Dictionary<ItemType, int> dicLastBoots;

	Tweener progressTween;

	void Start(){
		// Every indicator starts hidden so only types with a positive count are switched back on
		// below.
		for(int i = 0;i<BoostActive.Length;i++){
			BoostActive[i].gameObject.SetActive(false);
		}
		// The Dictionary copy constructor gives two separate snapshots, so later changes to the
		// character's dictionary only show up when OnBoostChange reads it directly and compares it
		// with dicLastBoots.
		dicTotalBoots = new Dictionary<ItemType, int>(SingletonMono<GameManager>.instance.mainCharacterController.dicUsedBoots);
		dicLastBoots = new Dictionary<ItemType, int>(SingletonMono<GameManager>.instance.mainCharacterController.dicUsedBoots);
		foreach (ItemType type in dicTotalBoots.Keys) {
			if (dicTotalBoots [type] > 0) {
				// The ItemType value is used directly as the array index, so BoostActive needs an
				// entry at each ItemType value that appears as a key.
				BoostActive [(int)type].gameObject.SetActive(true);
			}
		}

		if(SingletonMono<GameManager>.instance.mainCharacterController != null){
			SingletonMono<GameManager>.instance.mainCharacterController.BoostChange += OnBoostChange;
		}
		SingletonMono<GuiManager>.instance.mainUIController.TimeChange += TimeChange;
		OnBoostChange();
		TimeChange();
	}

	void OnBoostChange(){
		Dictionary<ItemType, int> dicBootUsed = SingletonMono<GameManager>.instance.mainCharacterController.dicUsedBoots;
		foreach (ItemType type in dicBootUsed.Keys) {
			// A type is handled only if it was already known, its count changed, and its last seen
			// count was above zero. For example, last 2 and now 1 stores 1 and replays that type's
			// tweens, while last 0 and now 1 does nothing.
			if (dicLastBoots.ContainsKey (type) && dicLastBoots [type] != dicBootUsed [type] && dicLastBoots[type] > 0) {
				dicLastBoots[type] = dicBootUsed[type];
				BoostActive [(int)type].gameObject.SetActive(true);
				// Only child tweens whose tweenGroup equals the ItemType value are restarted from
				// the beginning and played.
				UITweener[] arrtw = gameObject.GetComponentsInChildren<UITweener>();
				foreach(UITweener tw in arrtw){
					if(tw.tweenGroup == (int)type){
						tw.ResetToBeginning();
						tw.Play();
					}
				}
			}
		}
	}

	void TimeChange(){
		// Gives the fraction of play time left. With timePlay 60 and currentTimePlay 15 the slider
		// reads (60 - 15) / 60 = 0.75.
		slider.value = (SingletonMono<GameManager>.instance.timePlay - SingletonMono<GameManager>.instance.currentTimePlay) / SingletonMono<GameManager>.instance.timePlay;
	}



	void OnDestroy(){
		// The unsubscribe is guarded the same way as the subscribe in Start.
		if (SingletonMono<GameManager>.IsInstanceValid () && SingletonMono<GameManager>.instance.mainCharacterController != null) {
			SingletonMono<GameManager>.instance.mainCharacterController.BoostChange -= OnBoostChange;
		}
		if(SingletonMono<GuiManager>.IsInstanceValid()){
			SingletonMono<GuiManager>.instance.mainUIController.TimeChange -= TimeChange;
		}
	}
}
