/*
 * Moves the camera sideways between lanes with HOTween position tweens. Each frame it either
 * slerps toward the goal or holds its world position while stopped. Only one tween is kept, and
 * each new move kills the previous one. LookAtGoal finishes any pending lane move before the
 * rotation starts.
 */
using Holoville.HOTween;
using RProject;
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public int currentLane;
	Tweener tweener;
	public float timeChangeLane;
	public float percentLaneWidth;

	public Camera _camera;

	public CameraStatus status;
	public float speedRotate;
	public Vector3 posStopCamera;

	Quaternion toTarget;

	void Awake ()
	{
		// Lane x = lane * percentLaneWidth * LANE_WIDTH; for example lane -1, 0.5 and width 3 give
		// -1.5.
		Vector3 target  = new Vector3(currentLane * percentLaneWidth * RDefine.LANE_WIDTH,transform.localPosition.y,transform.localPosition.z);
		tweener = HOTween.To(transform,timeChangeLane,new TweenParms().Prop("localPosition",target).
			Ease(EaseType.EaseOutSine));
		status = CameraStatus.Normal;
	}

	// Update is called once per frame
	void Update ()
	{
		UpdateStatus();
	}
	void UpdateStatus()
	{
		switch(status)
		{
			case CameraStatus.Rotate:
					Quaternion c = transform.localRotation;
					// Slerping by speedRotate*deltaTime each frame eases toward the target.
					// Unity's quaternion equality allows tiny differences, so the status can
					// return to Normal.
					c = Quaternion.Slerp(c,toTarget,speedRotate * Time.deltaTime);
					transform.localRotation = c;
					if (transform.localRotation == toTarget)
					{
						status = CameraStatus.Normal;
					}
					break;
			case CameraStatus.Pause:
					transform.position = posStopCamera;
					break;
		}
	}
	public void UpdateLane(int lane)
	{
		// The same lane is ignored, so a running tween is not restarted.
		if(lane != currentLane)
		{
			currentLane = lane;
			if(tweener != null)
			{
				tweener.Kill();
			}
			
			Vector3 target  = new Vector3(currentLane * percentLaneWidth * RDefine.LANE_WIDTH,transform.localPosition.y,transform.localPosition.z);
	
			tweener = HOTween.To(transform,timeChangeLane,new TweenParms().Prop("localPosition",target).
			Ease(EaseType.EaseOutSine));
		}
	}
	public void PlayerRevive()
	{
		if(tweener != null)
		{
			tweener.Kill();
		}
		currentLane = 0;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		status = CameraStatus.Normal;
	}
	public void PauseCamera()
	{
		if(tweener != null)
		{
			tweener.Kill();
		}
	}		
	/// <summary>
	/// Records the current world position; the Pause status rewrites it every frame.
	/// </summary>
	public void StopCamera()
	{
		if(tweener != null)
		{
			tweener.Kill();
		}
		posStopCamera = transform.position;
		status = CameraStatus.Pause;
	}
	public void LookAtGoal()
	{
		if(tweener != null)
		{
			// Time left is timeChangeLane minus the elapsed time. If time remains, the lane move
			// is redone over that time and rotates on completion; otherwise it rotates at once.
			float remainTime = timeChangeLane - tweener.elapsed;
			if(remainTime > 0)
			{
				Vector3 target  = new Vector3(currentLane * percentLaneWidth * RDefine.LANE_WIDTH,transform.localPosition.y,transform.localPosition.z);
				tweener = HOTween.To(transform,remainTime,new TweenParms().Prop("localPosition",target).
				Ease(EaseType.EaseOutSine).OnComplete(Rot));
			}
			else
				Rot();
		}
		else
			Rot();
	}
	void Rot()
	{
		// Aims along the direction from the camera to the goal controller.
		Vector3 targetRot = SingletonMono<GameManager>.instance.teamBController.goalController.transform.position - transform.position;
		toTarget = Quaternion.LookRotation(targetRot);
		status = CameraStatus.Rotate;
	}
}
