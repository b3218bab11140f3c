/*
 * Runs the round-results screen: at Start it disables Continue, adds the shared top bar and slides
 * in. It then tells every participant panel to animate with a growing delay, polls their final
 * flags each frame and refreshes the cash display. After one more second it enables Continue.
 * Continue reads GameManager's round state to choose between Game Over, a judgement warning and
 * the next round, and the top bar's quit event leads to Main Menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ParticipantResultsCanvasController : MonoBehaviour
{
    [SerializeField] private GameObject mainPanel;
    GEAnim mainPanelMoveAnimation;

    [SerializeField] private GameObject gamePlayTopBarPanelPrefab;
    GamePlayTopBarPanelController gamePlayTopBarPanelController;

    [SerializeField] private Button continueButton;

    [SerializeField] private ParticipantResultPanelController[] participantOneResultPanelControllers;
    [SerializeField] private float participantOneResultPanelAnimationDelay;

    /// <summary>
    /// The handler is added on enable and removed on disable, so the static event holds no
    /// reference once this object is disabled or destroyed by a scene load.
    /// </summary>
    private void OnEnable()
    {
        GamePlayTopBarPanelController.OnGameQuitSelected += OnGameQuitSelected;
    }

    private void OnDisable()
    {
        GamePlayTopBarPanelController.OnGameQuitSelected -= OnGameQuitSelected;
    }

    private void Start()
    {
        continueButton.interactable = false;

        GameObject gamePlayTopBarPanelInstance = Instantiate(gamePlayTopBarPanelPrefab);
        // Passing false keeps the prefab's local layout instead of its world position when it is
        // parented under this canvas.
        gamePlayTopBarPanelInstance.transform.SetParent(transform, false);
        gamePlayTopBarPanelController = gamePlayTopBarPanelInstance.GetComponent<GamePlayTopBarPanelController>();
        gamePlayTopBarPanelController.ShowAvailableCashPanel();
        gamePlayTopBarPanelController.ShowquitButtonPanel();

        StartCoroutine(MoveInMainPanel());
    }

    IEnumerator MoveInMainPanel()
    {
        GUIAnimSystem.Instance.MoveIn(transform, true);
        float delay = 0;

        // Panel i starts after i times the configured delay, e.g. 0, 0.5 and 1.0 seconds for a
        // delay of 0.5.
        for (int participantResultPanelIndex = 0; participantResultPanelIndex < participantOneResultPanelControllers.Length; participantResultPanelIndex++)
        {
            participantOneResultPanelControllers[participantResultPanelIndex].SetParticipantProgress(delay);

            delay += participantOneResultPanelAnimationDelay;
        }

        while (!IsAllParticipantsProgressAnimationFinished())
        {
            yield return null;
        }

        // By now every panel has reported its reward to GameManager, so the refreshed cash figure
        // includes this round.
        gamePlayTopBarPanelController.RefreshAvailableCashCount();
        yield return new WaitForSeconds(1);

        continueButton.interactable = true;
    }

    bool IsAllParticipantsProgressAnimationFinished()
    {
        int finishedParticipantProgressAnimationsCount = 0;
        for (int participantResultPanelIndex = 0; participantResultPanelIndex < participantOneResultPanelControllers.Length; participantResultPanelIndex++)
        {
            if (participantOneResultPanelControllers[participantResultPanelIndex].isFinalProgressAnimationFinished)
            {
                finishedParticipantProgressAnimationsCount += 1;
            }
        }

        // An empty panel array counts as finished at once.
        return finishedParticipantProgressAnimationsCount == participantOneResultPanelControllers.Length;
    }

    public void ContinueButtonTapped()
    {
        GameManager.SharedGameManager.PlayButtonSound();

        // Failed events are checked first, then maximum bad mood, then pending judgement
        // decisions, so the first matching condition decides the next scene.
        List<ParticipantEvent> participantsEventFailed = GameManager.SharedGameManager.GetFailedParticipantEvents();
        if (participantsEventFailed.Count > 0)
        {
            GameManager.SharedGameManager.GameOver();
            // Scene names are passed as plain strings and must match scenes included in the build.
            ShowNextScene("Game Over");
        }
        else
        {
            List<string> participantsOnMaximumBadMood = GameManager.SharedGameManager.GetMaximumBadMoodParticipants();
            if (participantsOnMaximumBadMood.Count > 0)
            {
                GameManager.SharedGameManager.GameOver();
                ShowNextScene("Game Over");
            }
            else
            {
                if (GameManager.SharedGameManager.DoesParticipantWithJudgementMinimumDecisionExists() ||
                    GameManager.SharedGameManager.DoesParticipantWithJudgementMaximumDecisionExists())
                {
                    ShowNextScene("Judgement Decision Warning Canvas");
                }
                else
                {
                    ShowNextScene("Game Progress");
                }
            }
        }
    }

    void ShowNextScene(string levelName)
    {
        StartCoroutine(MoveOutMainPanel(levelName));
    }

    IEnumerator MoveOutMainPanel(string nextLevelName)
    {
        GUIAnimSystem.Instance.MoveOut(transform, true);

        // The move-out animation gets a single frame before the scene is replaced.
        yield return null;

        SceneManager.LoadScene(nextLevelName);
    }

    private void OnGameQuitSelected()
    {
        ShowNextScene("Main Menu");
    }

}
