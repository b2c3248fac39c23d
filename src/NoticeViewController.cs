/*
 * Runs a single modal notice. ShowMe turns on the panel, shows only the arrGroup entry for the
 * message type, fills the texts and stores the yes and no callbacks. The button handlers run those
 * callbacks and hide the panel. The panel also hides itself whenever GameManager switches to the
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;
using RProject;
using System;

public class NoticeViewController : SingletonMono<NoticeViewController>
{
    public Text txtTitle1;
    public Text txtTitle2;
    public Text txtCaption;
    public GameObject[] arrGroup;
    public GameObject guiAll;
    Action YesAction;
    Action NoAction;
    // Use this for initialization
    void Start()
    {                
        GameManager.instance.StatusChange += OnSttGameChange;
    }

    void OnSttGameChange()
    {
        if (GameManager.instance.currentStatus == GameStatus.Menu)
        {
            Hide();
        }
    }

    public void ShowMe(RMessageType type, string title1, string caption, Action yesAction, Action noAction)
    {
        ShowMe(type, title1, "", caption, yesAction, noAction);
    }

    public void ShowMe(RMessageType type, string title1, string title2, string caption, Action yesAction, Action noAction)
    {
        guiAll.SetActive(true);

        foreach (GameObject gui in arrGroup)
        {
            gui.SetActive(false);
        }

        // The enum value is used as an index, so arrGroup must be ordered like RMessageType and
        // hold an entry for every value.
        arrGroup[(int)type].SetActive(true);
        YesAction = yesAction;
        NoAction = noAction;
        txtTitle1.text = title1;
        txtTitle2.text = title2;
        txtCaption.text = caption;
    }

    public void Hide()
    {
        guiAll.SetActive(false);
    }

    #region ButtonClick

    public void BackClick()
    {
        Debug.Log("BackClick");
        // Back only hides the panel; neither stored callback runs.
        Hide();
    }

    public void CancelClick()
    {
        Debug.Log("CancelClick");
        if (NoAction != null)
        {
            NoAction();
        }

        Hide();
    }

    /// <summary>
    /// Hides before the callback, so a notice that the callback opens stays open.
    /// </summary>
    public void ApplyClick()
    {
        Debug.Log("ApplyClick");
        Hide();
        if (YesAction != null)
        {
            YesAction();
        }
    }

    public void OkClick()
    {
        Debug.Log("OkClick");
        // Unlike ApplyClick, this runs the callback first and hides afterwards, so a notice that
        // the callback opens is hidden again.
        if (YesAction != null)
        {
            YesAction();
        }

        Hide();
    }
    #endregion
}
