/*
 * Marks a GameObject with an ePositionCollider value set in the inspector.
 */
using UnityEngine;
using RProject;

public class PositionCollider : MonoBehaviour {

	public ePositionCollider positionCollider;
}
