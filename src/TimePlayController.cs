using UnityEngine;
using UnityEngine.UI;

public class TimePlayController : MonoBehaviour
{
    public TextMesh lblHour;
    public TextMesh lblMin;
    public TextMesh lblSec;    
    public float convertTime;
    public bool isVirtual = false;
    public int fixTime = 90;

    float currentTime;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }

    public void Init(float time)
    {
        convertTime = time;
    }

    public void SetMin(float seconds)
    {
        string hou = "";
        string min = "";
        string sec = "";

        if (isVirtual)
        {
            // Virtual mode scales real seconds to a fixed length. With convertTime 180 and fixTime
            // 90, 60 seconds shows as 30. Init must set a nonzero convertTime first.
            currentTime = seconds * fixTime / convertTime;
            TimeToString((int)currentTime, out hou, out min, out sec);
        }
        else
        {
            TimeToString((int)seconds, out hou, out min, out sec);
        }

        lblMin.text = min;
        lblSec.text = sec;
        lblHour.text = hou;
    }

    /// <summary>
    /// Splits seconds into zero-padded hours, minutes and seconds. For example, 3725 gives "01",
    /// "02" and "05" and returns "01:02:05"; under an hour h is empty and the hours are left out.
    /// </summary>
    public static string TimeToString(int inTime, out string h, out string m, out string s)
    {
        string a = "";
        h = "";
        h += inTime / 3600 < 10 ? "0" : "";
        h += (inTime / 3600);
        if (h != "00")
        {
            a += h + ":";
        }
        else
        {
            h = "";
            a = "";
        }
        m = "";
        m += (inTime % 3600) / 60 < 10 ? "0" : "";
        m += ((inTime % 3600) / 60);
        a += m + ":";
        s = "";
        s += (inTime % 3600) % 60 < 10 ? "0" : "";
        s += ((inTime % 3600) % 60);
        a += s;
        return a;
    }
}
