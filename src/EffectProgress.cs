/*
 * Maps game-wide AllStatus events to visual effects: EffectProgessEvent plays the star flash,
 * turns the shield on or off, or shows and hides the item effect, and sends kick events to
 * enableTrail. enableTrail and Update share temPar, parEnable and trailDuration: enableTrail
 * starts a 2.5 s countdown on the chosen fire system's trail, and Update runs it down each frame,
 * shortening the trail in the last half second and switching it off at zero. Start must run before
 * the first kick so that temPar already holds a system whose trail can be switched off.
 */
using UnityEngine;
using RProject;


public class EffectProgress : MonoBehaviour {
    public ParticleSystem Ef_StarFlash;
    public ParticleSystem EF_BallFire_01;
    public ParticleSystem EF_BallFire_02;
    public ParticleSystem EF_Shield;

    public GameObject EF_ItemsEffect;
    ParticleSystem temPar;
    bool parEnable;
    public float trailDuration;
    // Use this for initialization
    void Start()
    {
        // Seeds the current system so the first enableTrail call has a trail to disable.
        temPar = EF_BallFire_01;
    }



    public void EffectProgessEvent(AllStatus effectEvent)
    {
        switch (effectEvent)
        {
            case AllStatus.PlayerWin:
                Ef_StarFlash.Play();
                break;
            case AllStatus.PlayerKickDone:
                // A normal kick uses the second fire system and a super kick uses the first.
                enableTrail(EF_BallFire_02);
                break;
            case AllStatus.PlayerSuperKickDone:
                enableTrail(EF_BallFire_01);
                break;
            case AllStatus.PlayerUsedShield:
                // Each shield use sets a 10 s particle lifetime before playing.
                EF_Shield.startLifetime = 10.0f;
                EF_Shield.gameObject.SetActive(true);
                EF_Shield.Play();
                break;
            case AllStatus.PlayerUnUseShield:
                EF_Shield.gameObject.SetActive(false);
                break;
            case AllStatus.BallBumpItemExtraScore:
            case AllStatus.BallBumpItemFireBall:
            case AllStatus.BallBumpItemShield:
                EF_ItemsEffect.GetComponent<EffectControlItem>().ShowEF();
                break;
            case AllStatus.EndMission:
                EF_ItemsEffect.GetComponent<EffectControlItem>().hidePar();
                break;
            default:
                break;

        }
    }
    /// <summary>
    /// Restarts the chosen particles and shows its trail for 2.5 s; a new call hides the earlier
    /// system's trail and switches to the new system.
    /// </summary>
    void enableTrail(ParticleSystem tempParticles)
    {
        // The previous system's trail goes off first; if the same system is passed again, it is
        // switched straight back on below.
        temPar.gameObject.GetComponent<TrailRenderer>().enabled = false;
        temPar = tempParticles;
        parEnable = true;
        temPar.Stop();
        temPar.Play();
        temPar.gameObject.GetComponent<TrailRenderer>().enabled = true;
        // 0.3 s is the starting trail length, which Update later reduces.
        temPar.gameObject.GetComponent<TrailRenderer>().time = 0.3f;
        trailDuration = 2.5f;
    }
    // Update is called once per frame
    void Update()
    {
        if (parEnable)
        {
            if (trailDuration > 0.0f)
            {
                trailDuration -= Time.deltaTime;
                // Once 0.5 s or less remains, the trail shrinks by 0.005 each frame, so the rate
                // depends on frame rate: at 60 frames per second that is about 30 frames, taking
                // 0.3 down to about 0.15 before the trail is disabled.
                if (trailDuration <= 0.5f)
                {
                    temPar.gameObject.GetComponent<TrailRenderer>().time -= 0.005f;
                }
            }
            else
            {
                temPar.gameObject.GetComponent<TrailRenderer>().enabled = false;
                parEnable = false;
            }
        }
    }

}
