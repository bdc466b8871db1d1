/*
 * Follows the run lifecycle through GameController events. On each run preparation it clears
 * _isRecording, hides the upload button and starts the startRecord coroutine. On entering game
 * over it shows the upload button if _isRecording is set. gameOverTweeningFinish starts stopRecord
 * only if the state is still game over.
 */
using System.Collections;

using UnityEngine;


public class RecordController : MonoBehaviour
{
    private bool _isUploading = false;
    private bool _isRecording = false;

    public GameObject uploadButton;

    /// <summary>
    /// Subscribes in Awake and unsubscribes in OnDestroy, because both events are static.
    /// </summary>
    private void Awake()
    {
        GameController.OnPrepareRun += onPrepareRun;
        GameController.OnGameStateChanged += HandleOnGameStateChanged;
    }

    private void OnDestroy()
    {
        GameController.OnPrepareRun -= onPrepareRun;
        GameController.OnGameStateChanged -= HandleOnGameStateChanged;
    }

    private void HandleOnGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
    {
        if (newState == GameController.gameState.gameOver)
        {
            Debug.Log("arg2 == GameController.gameState.gameOver");
            showUploadButton();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause: " + pauseStatus);
        Debug.Log("-- TotalActiveGameNum:" + TurnBaseController.totalActiveGameNum);
    }

    /// <summary>
    /// These coroutines wait three seconds and one second, and only advance when started through
    /// StartCoroutine.
    /// </summary>
    public IEnumerator startRecord()
    {
        yield return new WaitForSeconds(3f);
    }

    public IEnumerator stopRecord()
    {
        yield return new WaitForSeconds(1f);
    }
    
    private void onPrepareRun()
    {
        _isRecording = false;
        uploadButton.SetActive(false);
        StartCoroutine(startRecord());        
    }

    private void gameOverTweeningFinish()
    {
        Debug.Log("gameOverTweeningFinish");
        if (GameController.GetCurrentGameState() == GameController.gameState.gameOver)
        {
            Debug.Log("gameOver State");
            StartCoroutine(stopRecord());
        }
    }

    void replayRecord()
    {
       
    }

    void showUploadButton()
    {
        if (_isRecording)
        {
            Debug.Log(_isRecording);
            uploadButton.SetActive(true);
            // Plays the scale tween forward. The button needs a TweenScale component, because
            // GetComponent returns null without one.
            uploadButton.GetComponent<TweenScale>().Play(true);
        }
    }

}
