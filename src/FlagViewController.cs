/*
 * Fills a flag image and a team name from the GameManager's home team config, or from the guest
 * config when isHome is false. isShort selects the short name, and either UI field may be left
 * unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagViewController : MonoBehaviour {

	public Image flag;

	public Text nameflag;

	public bool isHome;

	public bool isShort;

	// Use this for initialization
	void Start () {
		TeamConfig myTeam = SingletonMono<GameManager>.instance.GetConfigHome();
		// If there is no home config, Start returns and nothing is shown, even for a guest flag.
		if(myTeam == null){
			return;
		}
		TeamConfig teamObj = myTeam;
		if(!isHome){
			teamObj = SingletonMono<GameManager>.instance.GetConfigGuest();
		}
		if(flag != null){
			flag.sprite = SingletonMono<GameManager>.instance.GetSpriteFlag(teamObj.flagName);			
		}
		if(nameflag != null){
			if(isShort){
				nameflag.text = teamObj.shortname;
			}else{
				nameflag.text = teamObj.name;
			}
		}
	}
}
