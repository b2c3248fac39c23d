/*
 * Keeps the tutorial step counter in a persistent singleton. Each step advance raises StepChange
 * for listeners, and passing endStepTuto marks the tutorial done in GameManager's user data.
 */
using UnityEngine;

public class TutorialManager : SingletonMono<TutorialManager>
{
    public event System.Action StepChange;

    public int stepTuto;
    public int endStepTuto = 2;

    [HideInInspector]
    public bool isPlayTutorial;
    private void Start()
    {
        // Keeping the object across scene loads carries the current step into the next scene.
        DontDestroyOnLoad(gameObject);
        ResetStepTutorial();
    }
    public void ResetStepTutorial()
    {
        if (!SingletonMono<GameManager>.instance.userData.isTutorialDone)
        {
            // Starting at -1 means the NextStep call below lands on step 0 and announces it.
            stepTuto = -1;
            NextStep();
        }
    }
    public void NextStep()
    {
        isPlayTutorial = true;
        stepTuto++;
        if (StepChange != null)
        {
            // Listeners are told before the completion check, so on the final advance they see
            // stepTuto at endStepTuto + 1 while isPlayTutorial is still true.
            StepChange();
        }
        // With endStepTuto at 2, steps 0, 1 and 2 are shown, and the advance to 3 ends the
        // tutorial.
        if (stepTuto > endStepTuto)
        {
            isPlayTutorial = false;
            SingletonMono<GameManager>.instance.userData.isTutorialDone = true;
        }
    }
}
