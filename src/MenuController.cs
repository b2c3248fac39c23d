/*
 * Runs the main menu screen. On Start it shows the best score and picks the cup sprite whose name
 * matches the level config's answer for that score. It then listens for status changes and
 * destroys its own object once the status leaves Menu. Its buttons pass requests to the
 * GameManager; Play picks a random country and moves to the boost shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Text lbBest;

    public Image spIconCup;

    public Sprite[] ListSpriteBestScore;

    public void Start()
    {
		// The config is initialized on demand if configLevelCup has not been loaded yet.
		if (Singleton<ConfigManager>.instance.configLevelCup == null) {
			Singleton<ConfigManager>.instance.Init();
		}
		lbBest.text = SingletonMono<GameManager>.instance.userData.bestScore.ToString();
        string cupLevel = Singleton<ConfigManager>.instance.configLevelCup.GetIconCup(SingletonMono<GameManager>.instance.userData.bestScore);
        // If no sprite name matches, the icon keeps its prefab sprite.
        for (int i = 0; i < ListSpriteBestScore.Length; i++)
        {
            if (ListSpriteBestScore[i].name == cupLevel)
            {
                spIconCup.sprite = ListSpriteBestScore[i];
                spIconCup.SetNativeSize();
                break;
            }
        }
        SingletonMono<GameManager>.instance.StatusChange += OnSttGameChange;
    }

    public void OnSttGameChange()
    {
        // Leaving Menu removes this handler and destroys the screen, which lets GuiManager rebuild
        // the menu on its next call.
        if (SingletonMono<GameManager>.instance.currentStatus != RProject.GameStatus.Menu)
        {
            SingletonMono<GameManager>.instance.StatusChange -= OnSttGameChange;
            if (gameObject != null)
            {
                Object.DestroyImmediate(gameObject);
            }
        }
    }

    public void AchiClick()
    {
        Debug.Log("AchiClick");
		SingletonMono<GameManager>.instance.ShowAchievements();
    }

    public void SettingClick()
    {
        Debug.Log("SettingClick");
		SingletonMono<GameManager>.instance.SetStatus(RProject.GameStatus.Setting);
		SingletonMono<GameManager>.instance.SetAllStatus(RProject.AllStatus.ButtonSetting);
    }

    public void ScoreClick()
    {
        Debug.Log("ScoreClick");
		SingletonMono<GameManager>.instance.ShowLeaderBoard();
    }

    public void PlayClick()
    {
		SingletonMono<GameManager>.instance.RandomCountry ();
		SingletonMono<GameManager>.instance.SetStatus(RProject.GameStatus.BoostShop);
    }

	/// <summary>
	/// The menu hides the banner whenever one exists, while the boost screen shows it.
	/// </summary>
	public void ShowMe(RProject.GameStatus parentStt){
		if(SingletonMono<RSystem>.instance.admobManager.isHasBanner()){
			SingletonMono<RSystem>.instance.admobManager.HideBanner();
		}
	}

}
