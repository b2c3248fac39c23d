using UnityEngine;

/// <summary>
/// The effect shown when the ball picks up an item.
/// </summary>
public class EffectControlItem : MonoBehaviour
{
    public ParticleSystem[] particles;

    public void ShowEF()
    {
        gameObject.SetActive(true);
        foreach (ParticleSystem par in particles)
        {
            par.Stop();
            par.Play();
        }
    }

    public void hidePar()
    {
        foreach (ParticleSystem par in particles)
        {
            par.Stop();
        }
        gameObject.SetActive(false);
    }
}
