/*
 * Shows the tutorial prompt for each step that TutorialManager announces, after a per-step delay.
 * Steps 0 and 1 pause the game until the player drags left or right, and that drag resumes play,
 * moves the character and advances the step. The drag detection collider is enabled when a step
 * starts. Listening starts only if user data says the tutorial is not done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialViewController : MonoBehaviour
{
    /// <summary>
    /// Indexed by step number, as is arrDelay, so arrDelay needs an entry for every step from 0 to
    /// 2.
    /// </summary>
    public GameObject[] arrGoTutorial;
    public float[] arrDelay;
    private GameObject goCurTuto;

    /// <summary>
    /// Drag distance added up since the last threshold crossing; only its x part is checked.
    /// </summary>
    private Vector2 lastDragPos = Vector2.zero;
    public BoxCollider boxDetectDrag;
    void Start()
    {
        boxDetectDrag.enabled = false;
        foreach (GameObject item in arrGoTutorial)
        {
            item.SetActive(false);
        }
        if (!SingletonMono<GameManager>.instance.userData.isTutorialDone)
        {
            SingletonMono<TutorialManager>.instance.StepChange += StepChange;
            // Called directly once, so the prompt for the current step appears even though no step
            // change has been raised yet.
            StepChange();
        }
    }
    private void OnDestroy()
    {
        // The manager may already be gone during shutdown, so the handler is removed only if it
        // still exists.
        if (SingletonMono<TutorialManager>.IsInstanceValid())
        {
            SingletonMono<TutorialManager>.instance.StepChange -= StepChange;
        }
    }

    private void StepChange()
    {
        if (goCurTuto != null)
        {
            // The previous prompt is hidden first, so at most one tutorial prompt is visible at a
            // time.
            goCurTuto.SetActive(false);
        }
        // Once stepTuto reaches the array length, the earlier prompt is hidden and no new one is
        // shown.
        if (arrGoTutorial.Length > SingletonMono<TutorialManager>.instance.stepTuto)
        {
            goCurTuto = arrGoTutorial[SingletonMono<TutorialManager>.instance.stepTuto];
            switch (SingletonMono<TutorialManager>.instance.stepTuto)
            {
                case 0:
                    // Stopping coroutines cancels a delayed show still pending from an earlier
                    // step, so it can't pause the game or pop up the wrong prompt.
                    StopAllCoroutines();
                    StartCoroutine(ShowNodeTuto(arrDelay[SingletonMono<TutorialManager>.instance.stepTuto], true));
                    boxDetectDrag.enabled = true;
                    break;
                case 1:
                    StopAllCoroutines();
                    StartCoroutine(ShowNodeTuto(arrDelay[SingletonMono<TutorialManager>.instance.stepTuto], true));
                    boxDetectDrag.enabled = true;
                    break;
                case 2:
                    StopAllCoroutines();
                    // Step 2 passes false, so the game keeps running and the drag collider is
                    // turned off once its prompt appears.
                    StartCoroutine(ShowNodeTuto(arrDelay[SingletonMono<TutorialManager>.instance.stepTuto], false));
                    boxDetectDrag.enabled = true;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Waits the step delay, then either pauses the game or turns off drag detection, and shows the
    /// prompt with its tweens restarted from the start.
    /// </summary>
    IEnumerator ShowNodeTuto(float delay, bool ispause)
    {
        yield return new WaitForSeconds(delay);
        if (ispause)
        {
            SingletonMono<GameManager>.instance.Stop();
            SingletonMono<GameManager>.instance.SetAllStatus(RProject.AllStatus.ButtonPause);
        }
        else
        {
            boxDetectDrag.enabled = false;
        }
        if (goCurTuto != null)
        {

            goCurTuto.SetActive(true);
            UITweener[] arrTween = goCurTuto.GetComponentsInChildren<UITweener>();
            foreach (var uit in arrTween)
            {
                // Resetting before playing restarts the tweens from their first frame each time a
                // prompt is shown.
                uit.ResetToBeginning();
                uit.Play();
            }
        }
    }

    
    /// <summary>
    /// Adds each drag delta and acts once the total passes 100 in x. For example, deltas of -40 and
    /// -70 give -110, which completes step 0.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        lastDragPos += delta;
        if (lastDragPos.x > 100)
        {
            if(SingletonMono<TutorialManager>.instance.stepTuto == 1)
            {
                CallFuntionAndNext();
            }
            // The total is cleared even when the step doesn't match, so a drag in the wrong
            // direction must start again from zero.
            lastDragPos = Vector2.zero;
        }
        else if(lastDragPos.x < - 100)
        {
            if (SingletonMono<TutorialManager>.instance.stepTuto == 0)
            {
                CallFuntionAndNext();
            }
            lastDragPos = Vector2.zero;
        }
    }

    void CallFuntionAndNext()
    {
        // A drag before the delayed prompt has appeared is ignored, though OnDrag has already
        // cleared the total.
        if (goCurTuto != null && !goCurTuto.active)
        {
            return;
        }
        switch (SingletonMono<TutorialManager>.instance.stepTuto)
        {
            case 0:
                // Resuming undoes the pause set in ShowNodeTuto, then the player moves in the same
                // direction the drag showed.
                SingletonMono<GameManager>.instance.Resume();
                SingletonMono<GameManager>.instance.mainCharacterController.MainPlayerMoveLeft();
                break;
            case 1:
                SingletonMono<GameManager>.instance.Resume();
                SingletonMono<GameManager>.instance.mainCharacterController.MainPlayerMoveRight();
                break;
            case 2:
                break;
            default:
                break;
        }
        SingletonMono<TutorialManager>.instance.NextStep();
    }
}
