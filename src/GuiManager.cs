/*
 * Creates each screen prefab on first use from Resources and caches its controller so later calls
 * reuse it. Every Show method follows the same steps. It loads the prefab and instantiates it
 * under this object, then stretches the first RectTransform it finds to fill the parent. It then
 * finds the controller in the new hierarchy and passes the caller's parent status to that
 * controller's ShowMe. Once a screen's object is destroyed, its cached field compares equal to
 * null under Unity's rules, and the next call builds a fresh screen.
 */
using UnityEngine;

public class GuiManager : SingletonMono<GuiManager> {

	/// <summary>
	/// MainUIController uses this camera to turn screen points into UI world positions for the ball
	/// marker.
	/// </summary>
	public Camera uICamera;

	/// <summary>
	/// Assigned in the inspector; other views subscribe to its TimeChange and read it through the
	/// singleton.
	/// </summary>
	public MainUIController mainUIController;
	
	/// <summary>
	/// Each of these cached controllers is filled by its Show method on first use and reused until
	/// its object is destroyed.
	/// </summary>
	private ResultViewController resultViewController;

	private SettingController settingController;

	private PauseController pauseController;

	private ScoreTableController scoreTableController;

	private MenuController menuController;

	private BoostViewController boostViewController;

	public void ShowResult(RProject.GameStatus parentStt){
		if(resultViewController == null){
            GameObject go = InstanGui("Prefabs/Gui/Result");
            // GetComponentInChildren checks the root object first. Anchors from 0 to 1 with zero
            // position and zero size delta make the rect exactly match its parent, and scale is
            // reset to one.
            RectTransform selfRect = go.GetComponentInChildren <RectTransform>();
            selfRect.anchorMin = Vector2.zero;
            selfRect.anchorMax = Vector2.one;
            selfRect.anchoredPosition3D = Vector3.zero;
            selfRect.sizeDelta = Vector3.zero;
            selfRect.localScale = Vector3.one;
            if (go != null){
				resultViewController = go.GetComponentInChildren<ResultViewController>();
				if(resultViewController == null){
					Debug.LogError("Can't instantiate gui ResultViewController.");
					return;
				}			
			}else{
				Debug.LogError("Can't instantiate gui ResultViewController.");
				return;
			}
		}
		// When the screen already exists, only ShowMe runs again and no new instance is made.
		resultViewController.ShowMe(parentStt);
	}

	public void ShowMainMenu(RProject.GameStatus parentStt){
		// MenuController destroys its own object when the status leaves Menu, which makes this
		// field test null so the next call builds a new menu.
		if(menuController == null){
            GameObject go = InstanGui("Prefabs/Gui/Menu");
            RectTransform selfRect = go.GetComponentInChildren <RectTransform>();
            selfRect.anchorMin = Vector2.zero;
            selfRect.anchorMax = Vector2.one;
            selfRect.anchoredPosition3D = Vector3.zero;
            selfRect.sizeDelta = Vector3.zero;
            selfRect.localScale = Vector3.one;
            if (go != null){
				menuController = go.GetComponentInChildren<MenuController>();
				if(menuController == null){
					Debug.LogError("Can't instantiate gui menuController.");
					return;
				}			
			}else{
				Debug.LogError("Can't instantiate gui menuController.");
				return;
			}
		}
		menuController.ShowMe(parentStt);
	}

	public void ShowSetting(RProject.GameStatus parentStt)
    {
		if(settingController == null){
            GameObject go = InstanGui("Prefabs/Gui/Setting");
            RectTransform selfRect = go.GetComponentInChildren <RectTransform>();
            selfRect.anchorMin = Vector2.zero;
            selfRect.anchorMax = Vector2.one;
            selfRect.anchoredPosition3D = Vector3.zero;
            selfRect.sizeDelta = Vector3.zero; 
            selfRect.localScale = Vector3.one;
            if (go != null){
				settingController = go.GetComponentInChildren<SettingController>();
				if(settingController == null){
					Debug.LogError("Can't instantiate gui settingController.");
					return;
				}			
			}else{
				Debug.LogError("Can't instantiate gui settingController.");
				return;
			}
		}
		settingController.ShowMe(parentStt);
	}

	public void ShowScoreTable(RProject.GameStatus parentStt)
    {
		if(scoreTableController == null){
            GameObject go = InstanGui("Prefabs/Gui/ScoreTable");
            RectTransform selfRect = go.GetComponentInChildren <RectTransform>();
            selfRect.anchorMin = Vector2.zero;
            selfRect.anchorMax = Vector2.one;
            selfRect.anchoredPosition3D = Vector3.zero;
            selfRect.sizeDelta = Vector3.zero;
            selfRect.localScale = Vector3.one;
            if (go != null){
				scoreTableController = go.GetComponentInChildren<ScoreTableController>();
				if(scoreTableController == null){
					Debug.LogError("Can't instantiate gui ScoreTableController.");
					return;
				}			
			}else{
				Debug.LogError("Can't instantiate gui ScoreTableController.");
				return;
			}
		}
		scoreTableController.ShowMe(parentStt);
	}

	public void ShowPause(RProject.GameStatus parentStt)
    {
		if(pauseController == null){
            GameObject go = InstanGui("Prefabs/Gui/Pause");
            RectTransform selfRect = go.GetComponentInChildren<RectTransform>();
            selfRect.anchorMin = Vector2.zero;
            selfRect.anchorMax = Vector2.one;
            selfRect.anchoredPosition3D = Vector3.zero;
            selfRect.sizeDelta = Vector3.zero;
            selfRect.localScale = Vector3.one;
            if (go != null){
				pauseController = go.GetComponentInChildren<PauseController>();
				if(pauseController == null){
					Debug.LogError("Can't instantiate gui pauseController.");
					return;
				}			
			}else{
				Debug.LogError("Can't instantiate gui pauseController.");
				return;
			}
		}
		pauseController.ShowMe(parentStt);
	}

	public void ShowBoost(RProject.GameStatus parentStt){
		if(boostViewController == null){
            // BoostViewController also destroys itself when the status leaves BoostShop, so this
            // branch runs again on each later visit.
            GameObject go = InstanGui("Prefabs/Gui/BoostViewController");
            RectTransform selfRect = go.GetComponentInChildren<RectTransform>();
            selfRect.anchorMin = Vector2.zero;
            selfRect.anchorMax = Vector2.one;
            selfRect.anchoredPosition3D = Vector3.zero;
            selfRect.sizeDelta = Vector3.zero;
            selfRect.localScale = Vector3.one;
            if (go != null){
				boostViewController = go.GetComponentInChildren<BoostViewController>();
				if(boostViewController == null){
					Debug.LogError("Can't instantiate gui boostViewController.");
					return;
				}			
			}else{
				Debug.LogError("Can't instantiate gui boostViewController.");
				return;
			}
		}
		boostViewController.ShowMe(parentStt);
	}

	/// <summary>
	/// Returns null when the resource is missing or is not a GameObject. Otherwise it returns the
	/// new instance.
	/// </summary>
	private GameObject InstanGui(string path){
        Object goRes = Resources.Load(path);
        if (goRes != null){
            GameObject go = Instantiate(goRes) as GameObject;
            if (go != null){
                // Assigning Transform.parent directly keeps the instance's world position; the
                // callers then reset its rect to fill the parent.
                go.transform.parent = this.gameObject.transform;
                return go;
            }         
        }
        return null;
	}
}
