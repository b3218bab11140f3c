/*
 * Builds the participant selection screen from GameManager state and moves to the next scene once
 * a choice is made. Start shows an alert for the first new participant event, adds the top bar
 * with cash and quit controls, and sets each button's picture, jail bars, event image and disabled
 * state. Tapping a participant who is neither jailed nor current (unless the only one free) makes
 * that participant current and loads "Normal Decision", while quitting loads "Main Menu". Both
 * scene changes start the move-out animation and wait one frame before loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SelectParticipantCanvasController : MonoBehaviour {
    [SerializeField]
    GameObject mainPanel;
    GEAnim mainPanelMoveAnimation;

    [SerializeField]
    GameObject gamePlayTopBarPanelPrefab;
    GamePlayTopBarPanelController gamePlayTopBarPanelController;

    [SerializeField]
    ParticipantButtonPanelController[] participantButtonPanelControllers;

    [SerializeField]
    Sprite participantDisabledImage;

    [SerializeField]
    Sprite jailBarsImage;

    [SerializeField]
    Canvas participantEventAlertCanvas;
    ParticipantEventAlertCanvasController participantEventAlertCanvasController;

    /// <summary>
    /// The static event is subscribed while enabled and released in OnDisable, so a controller from
    /// an unloaded scene is not called.
    /// </summary>
    void OnEnable(){
        GamePlayTopBarPanelController.OnGameQuitSelected += OnGameQuitSelected;
    }

    void OnDisable(){
        GamePlayTopBarPanelController.OnGameQuitSelected -= OnGameQuitSelected;
    }

    void Start(){

        //check events

        participantEventAlertCanvasController=participantEventAlertCanvas.GetComponent<ParticipantEventAlertCanvasController>();
        // Only the first new event is shown, even when several are returned.
        List <ParticipantEvent> newEvents=GameManager.SharedGameManager.GetNewParticipantEvents();

        if(newEvents.Count>0){
            participantEventAlertCanvasController.ShowCanvas(newEvents[0]);
        }


        GameObject gamePlayTopBarPanel=Instantiate(gamePlayTopBarPanelPrefab);
        // Passing false keeps the prefab's local layout instead of its world position.
        gamePlayTopBarPanel.transform.SetParent(transform,false);
        gamePlayTopBarPanelController=gamePlayTopBarPanel.GetComponent<GamePlayTopBarPanelController>();
        gamePlayTopBarPanelController.ShowAvailableCashPanel();
        gamePlayTopBarPanelController.ShowquitButtonPanel();

        List<string> jailedParticipantNames=GameManager.SharedGameManager.GetJailedParticipants();

        for(int i=0;i<participantButtonPanelControllers.Length;i++){
            string participantName=participantButtonPanelControllers[i].GetParticipantName();
            Participant participant=GameManager.SharedGameManager.GetParticipant(participantName);

            participantButtonPanelControllers[i].SetParticipantImage(participant.participantImage);

            if(participant.isJailed){
                // Jailed buttons receive the magnitude of the current progress value, so -4 is
                // passed as 4.
                participantButtonPanelControllers[i].SetIsJailed(jailBarsImage,Mathf.Abs(participant.participantProgressValuePair.currentValue));
            } else {
                participantButtonPanelControllers[i].HideDisabledImage();

                if(participant.participantEvent!=null){
                    participantButtonPanelControllers[i].SetEventImage(participant.participantEvent.participantBackgroundImage);
                } else {
                    participantButtonPanelControllers[i].HideEventImage();
                }

                if(IsDisabledAsCurrentParticipant(participantName,jailedParticipantNames.Count)){
                    participantButtonPanelControllers[i].DisableParticipantButton(participantDisabledImage);
                }
            }
        }

        GUIAnimSystem.Instance.MoveIn(transform,true);
    }

    /// <summary>
    /// buttonNumber is 1-based, so 1 addresses the first controller. The button sound plays even
    /// when the tap is then ignored.
    /// </summary>
    public void ParticipantButtonTapped(int buttonNumber){
        GameManager.SharedGameManager.PlayButtonSound();

        string participantName=participantButtonPanelControllers[buttonNumber-1].GetParticipantName();
        Participant participant=GameManager.SharedGameManager.GetParticipant(participantName);

        if(participant.isJailed){
            return;
        }

        if(IsDisabledAsCurrentParticipant(participantName,GameManager.SharedGameManager.GetJailedParticipants().Count)){
            return;
        }

        GameManager.SharedGameManager.currentParticipantName=participantName;
        ShowNextScene("Normal Decision");
    }

    /// <summary>
    /// The current participant's button is disabled only while more than one participant is free:
    /// with 5 buttons and 3 jailed, 5 - 3 = 2, so it is disabled.
    /// </summary>
    bool IsDisabledAsCurrentParticipant(string participantName,int jailedParticipantCount){
        return participantName==GameManager.SharedGameManager.currentParticipantName && (participantButtonPanelControllers.Length-jailedParticipantCount)>1;
    }

    void ShowNextScene(string levelName){
        StartCoroutine(MoveOutMainPanel(levelName));
    }

    IEnumerator MoveOutMainPanel(string nextLevelName){
        GUIAnimSystem.Instance.MoveOut(transform,true);

        // Waiting one frame lets the move-out animation start before LoadScene replaces the scene.
        yield return null;

        SceneManager.LoadScene(nextLevelName);
    }

    void OnGameQuitSelected(){
        ShowNextScene("Main Menu");
    }
}
