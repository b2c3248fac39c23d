/*
 * Keeps a shadow object on the ground plane under moveObj each frame and shrinks its x and z scale
 * as moveObj rises.
 */
using UnityEngine;

public class ShadowPos : MonoBehaviour {

    public float Ground = 0.1f;
    public float StartScale = 1f;

    public GameObject moveObj;
    public GameObject ShadowObj;

    float limitTime;
    void Start()
    {
    }

    Vector3 tempPos;
    Vector3 tempScale;

    void Update()
    {
        tempPos.x = moveObj.transform.position.x;
        tempPos.y = Ground;
        tempPos.z = moveObj.transform.position.z;
        ShadowObj.transform.position = tempPos;

        // With StartScale 1 and a height of 0.4, the scale is 0.6; a height of 1 or more gives
        // zero or a negative scale.
        tempScale.x = StartScale * (1 - moveObj.transform.position.y);
        tempScale.y = moveObj.transform.localScale.y;
        tempScale.z = StartScale * (1 - moveObj.transform.position.y);
        ShadowObj.transform.localScale = tempScale;
        limitTime = 0;
    }
}
