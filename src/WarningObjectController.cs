/*
 * A single warning marker that can be shown, hidden, tinted and placed over a point in the world.
 */
using UnityEngine;

public class WarningObjectController : MonoBehaviour {
    public SpriteRenderer A2;

	// Use this for initialization
	void Start () {		
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void EnableWarningObject(bool value)
    {
        gameObject.SetActive(value);
    }

    public void UpdatePosition(Vector3 position)
    {
        // Projects the world point to the screen with the main character's camera, then back into
        // the UI camera's world space with z set to 0, so the marker sits over that point on
        // screen.
        Vector3 worldPos = SingletonMono<GameManager>.instance.mainCharacterController.cameraController._camera.WorldToScreenPoint(position);
        worldPos = SingletonMono<GuiManager>.instance.uICamera.ScreenToWorldPoint(worldPos);
        worldPos.z = 0;
        gameObject.transform.position = worldPos;
    }

    public void SetColor(Color color)
    {
        A2.color = color;
    }
}
