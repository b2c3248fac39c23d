/*
 * Drives one boost row in the boost shop. Start loads the BoostConfig whose id is this row's
 * ItemType value and fills in the name and description. RefreshUI then shows exactly one of the
 * Use, Used or Buy buttons, based on the GameManager's active and inventory counts. BtnSttClick
 * uses the same three-way choice as an action: it removes an active boost, uses one from
 * inventory, or asks to buy. The parent screen calls OnBoostChange to redraw the row after any of
 * these.
 */
using RProject;
using UnityEngine;
using UnityEngine.UI;

public class BoostItemViewController : MonoBehaviour
{

    public ItemType mytype;

    public Text lbName;

    public Text lbAmount;

    public Text lbDes;

    public GameObject btnUse;

    public GameObject btnUsed;

    public GameObject btnBuy;

    private BoostConfig myConfig;

	public bool showInfo;

	public Animation anim;

    // Use this for initialization
    private void Start()
    {
        // The config may already be set before Start, in which case no lookup is done.
        if (myConfig == null)
        {
            myConfig = Singleton<ConfigManager>.instance.configBoost.GetConfigById((int)mytype);
        }
        // If no config exists for this type, the row keeps its prefab labels and buttons and every
        // later action returns early.
        if (myConfig == null)
        {
            return;
        }
        lbName.text = myConfig.name;
        lbDes.text = myConfig.des;
        RefreshUI();
    }

    private void RefreshUI()
    {
        if (myConfig == null)
        {
            return;
        }
        int amountInvenBoot = SingletonMono<GameManager>.instance.GetAmountInvenBoot(mytype);
        int amountActiveBoot = SingletonMono<GameManager>.instance.GetAmountActiveBoot(mytype);
        // All three buttons are hidden first so that exactly one of them ends up visible.
        btnUse.SetActive(false);
        btnUsed.SetActive(false);
        btnBuy.SetActive(false);
        // Active boosts take priority. With 1 active and 3 in inventory only Used shows; with 0
        // active and 3 held, Use shows; with both at zero, Buy shows. The label then reads " x 3"
        // or " x 0".
        if (amountActiveBoot != 0)
        {
            btnUsed.SetActive(true);
        }
        else if (amountActiveBoot == 0 && amountInvenBoot != 0)
        {
            btnUse.SetActive(true);
        }
        else if (amountActiveBoot == 0 && amountInvenBoot == 0)
        {
            btnBuy.SetActive(true);
        }
        lbAmount.text = " x " + amountInvenBoot;
    }

    public void OnBoostChange()
    {
        RefreshUI();
    }

	public void BtnInfoOpenClick(){
		// Restarts every child tween in group 1 and plays it forward; BtnInfoCloseClick does the
		// same for group 2.
		UITweener[] arrTw = transform.GetComponentsInChildren<UITweener>();
		foreach(UITweener tw in arrTw){
			if(tw.tweenGroup == 1){
				tw.ResetToBeginning();
				tw.Play(true);
			}
		}
	}

	public void BtnInfoCloseClick(){
		UITweener[] arrTw = transform.GetComponentsInChildren<UITweener>();
		foreach(UITweener tw in arrTw){
			if(tw.tweenGroup == 2){
				tw.ResetToBeginning();
				tw.Play(true);
			}
		}
	}

    public void BtnSttClick()
    {
        if (myConfig == null)
        {
            return;
        }
        int amountInvenBoot = SingletonMono<GameManager>.instance.GetAmountInvenBoot(mytype);
        int amountActiveBoot = SingletonMono<GameManager>.instance.GetAmountActiveBoot(mytype);
        // These branches match the ones in RefreshUI, so the action taken always matches the
        // button on screen.
        if (amountActiveBoot != 0)
        {
            SingletonMono<GameManager>.instance.UnUseBoot(mytype);
        }else if (amountActiveBoot == 0 && amountInvenBoot != 0)
        {
            SingletonMono<GameManager>.instance.UseBoot(mytype);
        }else if (amountActiveBoot == 0 && amountInvenBoot == 0)
        {
            // Only the confirm callback buys; the cancel callback is null, so declining just
            // closes the notice.
            SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.Question, "Confirm", "Buy " + myConfig.amountsell + " boost " + myConfig.name + " for " + myConfig.price + " $ ?", delegate
            {
                BuyThisItem();
            }, null);
        }
    }

    /// <summary>
    /// Buys through the store; only a paid purchase adds the config's amount, and the row follows
    /// through BoostChange.
    /// </summary>
    public void BuyThisItem()
    {
        // The store product id is "boost_" followed by the config's idtype.
        if (Billing.Purchase("boost_" + myConfig.idtype))
        {
            SingletonMono<GameManager>.instance.AddBoot(mytype, myConfig.amountsell);
        }
    }

	public void InfoClick(){
		// Each click flips showInfo and plays the show clip or the hide clip to match the new
		// state.
		showInfo = !showInfo;
		if(showInfo){
			anim.Play("AnimBtnInfoShow");

		}else{
			anim.Play("AnimBtnInfoHide");

		}
	}
}
