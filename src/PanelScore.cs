/*
 * Drives the in-game score readout and a queue of kill notifications. Each frame the shown number
 * climbs toward DataManager's passed score at a fixed rate, firing a gain effect when a climb
 * begins. Notifications arrive as GameNotification messages, wait in a first-in-first-out queue
 * and appear one at a time with tweens. OnNotificationComplete frees the slot for the next one.
 * OnStartGame or OnRestart must run first, because the queue exists only after Reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PanelScore : MonoBehaviour
{
    public Text textScoreAmount;
    public BasicEffect FXScoreGained;
    public Text textNotification;
    public TweenMain[] tweensNotification;
    public RectTransform rectNotification;
    
	/// <summary>
	/// This is in score units per second, so a gain of 30 takes about one second to count up.
	/// </summary>
	public float rateOfChangePerSecond = 30f;
    
	private float currentDisplayValue = 0f;
    private bool displayWasChangingLastFrame = false;

    private Queue<string> queueNotifications;
    private bool isNotificationPlaying = false;

    void OnEnable()
    {
        Messenger<string>.AddListener(gameObject, MsgKeys.GameNotification, OnGameNotification);
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener(gameObject, MsgKeys.GameNotification, OnGameNotification);
    }
	
	void Update ()
    {
        if ( null != textScoreAmount )
        {
            // The display only counts upward; a score below it leaves it unchanged until Reset
            // zeroes it.
            if ( currentDisplayValue < DataManager.instance.getScorePassed() )
		    {
                currentDisplayValue += rateOfChangePerSecond * Time.deltaTime;
                // The clamp stops overshoot. For example, display 9.8 plus 30 × 0.016 gives 10.28,
                // which is clamped to 10 when the score is 10.
                currentDisplayValue = Mathf.Clamp( currentDisplayValue, 0f, DataManager.instance.getScorePassed() );

                UpdateTextScore();

                // The effect fires once at the start of each run of rising frames, not on every
                // frame.
                if ( false == displayWasChangingLastFrame )
                {
                    if ( null != FXScoreGained )
                    {
                        BasicEffect.PlayEffect( this.gameObject, FXScoreGained, FXScoreGained.m_PlayAtPosition );
                    }
                }

                displayWasChangingLastFrame = true;
            }
            else
            {
                displayWasChangingLastFrame = false;
            }
        }
	}

	public void OnStartGame()
	{
        Reset();
	}

    public void OnRestart()
    {
        Reset();
    }

    private void OnGameNotification( ref string message )
    {
        QueueNotification( message );

        if ( false == isNotificationPlaying )
        {
            ShowNextNotification();
        }
    }

    /// <summary>
    /// ShowNextNotification is called by name through Invoke 0.25 seconds later, so renaming that
    /// method breaks this delay.
    /// </summary>
    public void OnNotificationComplete()
    {
        isNotificationPlaying = false;

        if ( null != textNotification )
        {
            textNotification.gameObject.SetActive( false );
        }

        if ( null != rectNotification )
        {
            rectNotification.gameObject.SetActive( false );
        }

        if ( ArePendingNotifications() == true )
        {
            Invoke( "ShowNextNotification", 0.25f );
        }
    }

    private void QueueNotification( string notification )
    {
        // The queue is null until Reset runs, so any notification that arrives earlier is dropped.
        if ( null != queueNotifications )
        {
            queueNotifications.Enqueue( notification );
        }
    }

    private bool ArePendingNotifications()
    {
        bool retVal = false;

        if ( ( null != queueNotifications ) && ( queueNotifications.Count > 0 ) )
        {
            retVal = true;
        }

        return retVal;
    }

    private void ShowNextNotification()
    {
        if ( ( null != queueNotifications ) && ( queueNotifications.Count > 0 ) )
        {
            string nextNotification = queueNotifications.Dequeue();
            // A null message, or a missing text field, is dequeued and discarded.
            // isNotificationPlaying then stays false, so the next incoming message shows at once.
            if ( ( null != nextNotification ) && ( null != textNotification ) )
            {
                textNotification.text = nextNotification + " Destroyed!";
                textNotification.gameObject.SetActive( true );

                if ( null != rectNotification )
                {
                    rectNotification.gameObject.SetActive( true );
                }

                if ( null != tweensNotification )
                {
                    foreach( TweenMain tween in tweensNotification )
                    {
                        tween.ResetToBeginning();
                        tween.Play();
                    }
                }

                isNotificationPlaying = true;
            }
        }
    }

	private void UpdateTextScore()
	{
		if ( null != textScoreAmount )
		{
            // "F0" rounds the fractional count-up value to a whole number for display.
            textScoreAmount.text = currentDisplayValue.ToString( "F0" );
		}
	}

    private void Reset()
    {
        currentDisplayValue = 0f;
        UpdateTextScore();

        // Any pending notifications are discarded, but isNotificationPlaying is left as it was.
        queueNotifications = new Queue<string>();
    }
}
