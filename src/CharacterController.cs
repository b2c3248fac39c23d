/*
 * Base for lane-based characters with speed state; every virtual hook is empty here, so derived
 * classes supply the behaviour.
 */
using UnityEngine;

public class CharacterController : MonoBehaviour
{
	public float speed;
	public float speedChangeLane;
	public int currentLane;
	public virtual void Init(float speed,float rangeAttack,float rangeSlide,float speedSlide,float alphaZSlide)
	{

	}
	public virtual void Pause()
	{

	}
	public virtual void Resume()
	{

	}
	public virtual void SetWarningObject()
	{

	}
	public virtual void DespawnWarning()
	{

	}
}
