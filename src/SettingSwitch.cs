/*
 * On/off switch widget. Setting stt shows the matching label and moves the knob to posOn or
 * posOff, and ClickMe reports a sound-button event and flips the state.
 */
using UnityEngine;
using RProject;


public class SettingSwitch : MonoBehaviour
{
    public UILabel lbOn;
    public UILabel lbOff;

    public GameObject goSwitch;

    public Vector3 posOn;
    public Vector3 posOff;

    [HideInInspector]
    public bool _stt;

    [HideInInspector]
    public bool stt
    {
        get
        {
            return _stt;
        }
        set
        {
            _stt = value;
            // Writing _stt directly skips RefreshUI, so the labels and knob only follow changes
            // made through stt.
            RefreshUI();
        }
    }

    void RefreshUI()
    {
        if (_stt)
        {
            lbOff.gameObject.SetActive(false);
            lbOn.gameObject.SetActive(true);
            goSwitch.transform.localPosition = posOn;
        }
        else
        {
            lbOn.gameObject.SetActive(false);
            lbOff.gameObject.SetActive(true);
            goSwitch.transform.localPosition = posOff;
        }
    }

	void ClickMe()
    {
        GameManager.instance.SetAllStatus(AllStatus.ButtonSound);
        stt = !_stt;
    }


}
