using UnityEngine;

/// <summary>
/// Marks the goalkeeper's ball detection box.
/// </summary>
public class DetectBallController : MonoBehaviour
{
}
