/*
 * Moves the ball through a per-frame state machine keyed on currentStatus. While Normal it rides
 * on the player and keeps full speed; after KickDone it follows the shared route in
 * GameManager.rRoute, slowing from maxSpeed toward minSpeed, and hands off to its Rigidbody near
 * the route end. Collision calls from BallForwardEvent lead to ground, goalkeeper, goal or lose
 * outcomes, and GameManager is told of a goal or loss once. SetOptionAfterKick writes the route
 * points that MoveRoute then follows. Pause and Resume keep the prior status and rigidbody
 * velocities so a physics flight continues after a pause.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using RProject;
using UnityEngine;

public class BallController : MonoBehaviour
{
	public Animation anim;
	public GameObject obj;
	public BallStatus currentStatus;

	public float timeLoseControl;
	/// <summary>
	/// Speed at the moment of the kick; Update lowers it linearly during the route flight.
	/// </summary>
	public float maxSpeed;
	/// <summary>
	/// Floor for speed while on the route.
	/// </summary>
	public float minSpeed;
	public float speed;
	int lane;

	public Vector3 ballForwardAfterKick;

	public float timeTrail;

	public Collider myCollider;
	public BallForwardEvent ballForwardEvent;

	/// <summary>
	/// Progress along the route from 0 to 1; reset to 0 only while the status is Normal.
	/// </summary>
	float routeFactor;
	bool enterGoalKeeper;
	/// <summary>
	/// Seconds spent in MoveOnGround, Goal or Lose; cleared by NormalControl.
	/// </summary>
	float time;

	float aveSpeed = 0;
	float timeSpeed = 0;
	float speedPerMin = 0;

	// Animation
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f,0f,0f,1f),new Keyframe(1f,1f,1f,0f));
	Tweener tweener;

	// Raycast
	public float distance = 20f;

	/// <summary>
	/// Status saved by Pause and restored by Resume.
	/// </summary>
	BallStatus beforStop;
	Vector3 saveVelocity;
	Vector3 saveAngularVelocity;

	public bool detected;
	public ePositionCollider positionCollider;
	public void Init ()
	{
		gameObject.SetActive(true);
		currentStatus = BallStatus.Normal;
		speed = maxSpeed;
	}

	/// <summary>
	/// Cross-fades to the clip for the player status over 0.2 s, playing it now instead of queuing.
	/// Running and side-moving clips are ignored while the ball is in MoveRoute. The kick clip name
	/// ends with the player's indexKick.
	/// </summary>
	public void SetAnim(PlayerStatus status)
	{
		switch(status)
		{
			case PlayerStatus.Standing: 
							anim.CrossFadeQueued("Player01@Player01_Thatvong_01",0.2f,QueueMode.PlayNow);
							break;
			case PlayerStatus.Running: 
							if(currentStatus != BallStatus.MoveRoute)
								anim.CrossFadeQueued("Player01@Player01_Chay_01",0.2f,QueueMode.PlayNow);
							break;
			case PlayerStatus.MovingLeft:
							if(currentStatus != BallStatus.MoveRoute)
								anim.CrossFadeQueued("Player01@Player01_QuaTrai_01",0.2f,QueueMode.PlayNow);
							break;
			case PlayerStatus.MovingRight:
							if(currentStatus != BallStatus.MoveRoute)
								anim.CrossFadeQueued("Player01@Player01_QuaPhai_01",0.2f,QueueMode.PlayNow);
							break;
			case PlayerStatus.Fall:
							anim.CrossFadeQueued("Player01@Player01_Bidonnga_01_Phai",0.2f,QueueMode.PlayNow);
							break;
			case PlayerStatus.Kick:
							anim.CrossFadeQueued("Player01@Player01_Sut_0" + SingletonMono<GameManager>.instance.mainCharacterController.playerController.indexKick,0.2f,QueueMode.PlayNow);
							break;
			case PlayerStatus.Slide:
							anim.CrossFadeQueued("Player01@Player01_Truotte_01",0.2f,QueueMode.PlayNow);
							break;
			case PlayerStatus.Amercement:
							anim.CrossFadeQueued("Player01@Player01_Dungtrongtai_01",0.2f,QueueMode.PlayNow);
							break;
			case PlayerStatus.Revet:
							anim.CrossFadeQueued("Player01@Player01_DunglainhinTT_01",0.2f,QueueMode.PlayNow);
							break;
			case PlayerStatus.LoseAmercement:
							anim.CrossFadeQueued("Player01@Player01_Thatvong_01",0.2f,QueueMode.PlayNow);
							break;
		}
	}
	public void SetStatus(BallStatus status)
	{
		currentStatus = status;
	}
	/// <summary>
	/// Detaches the ball from the player and resets the forward-event child's local transform. It
	/// switches to MoveRoute and makes the rigidbody non-kinematic, so the next Update starts the
	/// route flight from routeFactor 0.
	/// </summary>
	public void KickDone(int lane)
	{
		this.lane = lane;
		anim.Stop();
		ballForwardEvent.transform.localPosition = Vector3.zero;
		ballForwardEvent.transform.localScale = Vector3.one;
		currentStatus = BallStatus.MoveRoute;
		transform.parent = null;
		myCollider.gameObject.GetComponent<Rigidbody>().isKinematic = false;
	}

	void Update ()
	{
		switch(currentStatus)
		{
			case BallStatus.Normal: //Normal Controller
							routeFactor = 0;
							speed = maxSpeed;
							break;
			case BallStatus.MoveRoute: // Move on route
							// Speed falls by a constant rate so it reaches minSpeed after the time
							// the route would take at the average speed. Example: max 20, min 10,
							// length 30 gives average 15, total time 2 s and a loss of 5 per
							// second.
							float aveSpeed = (maxSpeed + minSpeed)/2;
							float totalTimeRoute = SingletonMono<GameManager>.instance.rRoute.GetLength()/aveSpeed;
							float factorLosePerSecond = (maxSpeed - minSpeed) / totalTimeRoute;
							speed = speed - factorLosePerSecond * Time.deltaTime;
							if(speed < minSpeed)
								speed = minSpeed;
							// Adds the fraction of the route covered this frame. Example: speed
							// 20, deltaTime 0.02 and length 30 add about 0.0133. The clamp keeps
							// the value in 0..1.
							routeFactor += Time.deltaTime * speed / SingletonMono<GameManager>.instance.rRoute.GetLength();
							routeFactor = Mathf.Clamp01(routeFactor);
							// Past 95 % the route is dropped. Physics takes over with gravity and
							// a push along forward of speed*100, and the status becomes
							// MovePhysic, so this hand-off runs once.
							if(routeFactor < 0.95f)
							{
								transform.position = SingletonMono<GameManager>.instance.rRoute.GetPositionOnRoute(routeFactor);
								transform.rotation = SingletonMono<GameManager>.instance.rRoute.GetOrientationOnRoute(routeFactor);
							}
							else
							{
								myCollider.gameObject.GetComponent<Rigidbody>().isKinematic = false;
								myCollider.gameObject.GetComponent<Rigidbody>().useGravity = true;
								myCollider.gameObject.GetComponent<Rigidbody>().AddForce(transform.forward * speed * 100);
								currentStatus = BallStatus.MovePhysic;
							}
							// Once the goalkeeper has been hit, gravity is switched on every
							// frame. Until the 95 % mark the route still sets the position each
							// frame.
							RayHitGoalKeeper();
							if(enterGoalKeeper)
							{
								myCollider.gameObject.GetComponent<Rigidbody>().isKinematic = false;
								myCollider.gameObject.GetComponent<Rigidbody>().useGravity = true;
							}
							break;
			case BallStatus.MovePhysic: // Move on physic
							RayHitGoalKeeper();
							break;
			// One second after landing on the ground without a goal, the ball counts as lost;
			// LoseLoseLose changes the status, so this runs once.
			case BallStatus.MoveOnGround:
							time += Time.deltaTime;
							if(time >= 1f)
							{
								LoseLoseLose();
							}
							break;
							
			case BallStatus.Goal:
							time += Time.deltaTime;
							break;
			case BallStatus.Lose:
							time += Time.deltaTime;
							break;
		}
	}

	/// <summary>
	/// Puts the ball back on the player with zeroed local transforms, a kinematic body and no
	/// gravity. It restarts the animation and clears detected and enterGoalKeeper, so the next kick
	/// can raycast and route again.
	/// </summary>
	void NormalControl()
	{
		time =0f;
		transform.parent = SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;

		anim.Play();
		currentStatus = BallStatus.Normal;
		myCollider.transform.localPosition = Vector3.zero;
		myCollider.transform.localRotation = Quaternion.identity;
		myCollider.gameObject.GetComponent<Rigidbody>().isKinematic = true;
		myCollider.gameObject.GetComponent<Rigidbody>().useGravity = false;
		detected = false;
		enterGoalKeeper = false;
	}
	public void EnterGoalKeeper()
	{
		enterGoalKeeper = true;
	}
	/// <summary>
	/// The ball is taken back into player control before the enemy is told it was hit.
	/// </summary>
	public void EnterEnemy(EnemyController enemy)
	{
		NormalControl();
		enemy.Behit(this);
	}
	/// <summary>
	/// Builds route points: the forward-event position first, then one point per value, then
	/// positionHit. For each value, x is the fraction from start to hit and y is a sideways offset
	/// on world x. Example: start (0,0,0), hit (0,0,10) and value (0.5,2) give (2,0,5).
	/// </summary>
	public void SetOptionAfterKick(Vector3 positionHit,List<Vector2> values)
	{
		List<Vector3> positions = new List<Vector3>();
		positions.Add(ballForwardEvent.transform.position);
		foreach(var ele in values)
		{
			Vector3 position = Vector3.Lerp(ballForwardEvent.transform.position,positionHit,ele.x) + new Vector3(ele.y,0,0);
			positions.Add(position);
		}
		
		positions.Add(positionHit);
		SingletonMono<GameManager>.instance.rRoute.SetOption(positions);

		// With a zero hit point the route is still set, but the previous kick direction is kept.
		if(positionHit == Vector3.zero) return;
		ballForwardAfterKick = (positionHit - ballForwardEvent.transform.position).normalized;
	}
	/// <summary>
	/// Ground contact counts only after the physics hand-off; contacts during the route or after an
	/// outcome are ignored.
	/// </summary>
	public void MoveOnGround()
	{
		if(currentStatus == BallStatus.MovePhysic)
		{
			SetStatus(BallStatus.MoveOnGround);
		}
	}
	/// <summary>
	/// Goal and Lose exclude each other; whichever comes first is reported to GameManager, and
	/// later calls do nothing.
	/// </summary>
	public void GoalGoalGoal()
	{
		if(currentStatus != BallStatus.Goal && currentStatus != BallStatus.Lose)
		{
			currentStatus = BallStatus.Goal;
			SingletonMono<GameManager>.instance.PlayerGoal();
		}
	}
	public void LoseLoseLose()
	{
		if(currentStatus != BallStatus.Lose && currentStatus != BallStatus.Goal)
		{
			currentStatus = BallStatus.Lose;
			SingletonMono<GameManager>.instance.PlayerLose();
		}
	}
	public void PlayerRevive()
	{
		NormalControl();
	}
	/// <summary>
	/// Only physics-driven statuses snapshot their velocities and freeze the body as kinematic;
	/// route and Normal states need nothing saved. Animation speed 0 freezes every clip.
	/// </summary>
	public void Pause()
	{
		beforStop = currentStatus;

		if(currentStatus == BallStatus.MovePhysic || currentStatus == BallStatus.MoveOnGround
		 || currentStatus == BallStatus.Goal || currentStatus == BallStatus.Lose)
		{
			saveVelocity = myCollider.gameObject.GetComponent<Rigidbody>().velocity;
			saveAngularVelocity = myCollider.gameObject.GetComponent<Rigidbody>().angularVelocity;
			myCollider.gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}
		
		SetStatus(BallStatus.Pause);
		SetAnimationSpeed(0);
	}
	/// <summary>
	/// Gives back the saved linear and angular velocities as an instant velocity change, which
	/// ignores mass. It then restores the saved status and the given animation speed.
	/// </summary>
	public void Resume(float speed)
	{
		if(beforStop == BallStatus.MovePhysic || beforStop == BallStatus.MoveOnGround
		 || beforStop == BallStatus.Goal || beforStop == BallStatus.Lose)
		{
			myCollider.gameObject.GetComponent<Rigidbody>().isKinematic = false;
			myCollider.gameObject.GetComponent<Rigidbody>().AddForce(saveVelocity,ForceMode.VelocityChange);
			myCollider.gameObject.GetComponent<Rigidbody>().AddTorque(saveAngularVelocity,ForceMode.VelocityChange);
		}
		 
		SetStatus(beforStop);
		SetAnimationSpeed(speed);
	}
	/// <summary>
	/// Applies the speed to every state in the Animation, for example 0 to freeze and 1 for normal
	/// playback.
	/// </summary>
	public void SetAnimationSpeed(float speed)
	{
		foreach (AnimationState state in anim) {
			state.speed = speed;
		}
	}
	/// <summary>
	/// Casts from the collider along the ball's forward up to distance. The first hit tagged
	/// DetectBall sets detected, so it is reported once per kick, and the goalkeeper is sent the
	/// route end position.
	/// </summary>
	void RayHitGoalKeeper()
	{
		if(!detected)
		{
			Ray ray = new Ray(myCollider.transform.position,transform.forward);
			Debug.DrawRay(myCollider.transform.position,transform.forward * distance);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit,distance))
			{
				if(hit.collider.tag == "DetectBall")
				{
					detected = true;
					var end = SingletonMono<GameManager>.instance.rRoute.GetPositionOnRoute(1f);
					SingletonMono<GameManager>.instance.teamBController.goalController.SetPositionBallDetected(end);
				}
			}
		}
	}
}
