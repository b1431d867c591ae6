/*
 * Accumulates scaled time each fixed step and broadcasts a message when the elapsed value crosses
 * a milestone in either direction. It writes the elapsed time into a Text on the same object,
 * either as a twelve-hour clock or as a compact total.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stopwatch : MonoBehaviour {

    public enum DisplayModes
	{
		DisplayAsClock = 0,
		DisplayAsTotal
	}
	
	public float m_Scale = 1;
	public bool m_IsRunning = true;
	public float m_ResetTime;
	protected float m_Elapsed;
	
	protected Text m_DisplayText;
	public DisplayModes m_DisplayMode;
	public string m_DisplayFormat = "{0:D2}:{1:D2}";
	
	public float milestoneToTriggerMethodAt = 0.0f;
	public string messageToBroadcast = string.Empty;

	public void Awake()
	{
		Reset();
		m_DisplayText = GetComponent<Text>();
	}

    public void FixedUpdate() {
	    // While paused the displayed text is not refreshed either.
	    if (!m_IsRunning) { return; }

	    bool wasUnderThreshhold = m_Elapsed <= milestoneToTriggerMethodAt;
	    // A negative m_Scale makes it count down.
	    m_Elapsed += Time.deltaTime * m_Scale;

	    if (!string.IsNullOrEmpty(messageToBroadcast)) {
	        // Fires when the value moves from at-or-below the milestone to at-or-above it, or from
	        // above to at-or-below. Milestone 10 with 9.99 plus 0.02 fires once. The default
	        // milestone and reset time of 0 fire on the first step.
	        bool thresholdCrossed = wasUnderThreshhold
	            ? m_Elapsed >= milestoneToTriggerMethodAt
	            : m_Elapsed <= milestoneToTriggerMethodAt;

	        if (thresholdCrossed) {
                Messenger.BroadcastToAllListeners(messageToBroadcast);
	        }
	    }

        if (null != m_DisplayText) {
            switch (m_DisplayMode) {
                case DisplayModes.DisplayAsClock:
                    m_DisplayText.text = GetElapsedAsClockTime();
                    break;

                case DisplayModes.DisplayAsTotal:
                    m_DisplayText.text = GetElapsedAsTotal();
                    break;
            }
        }
	}

	public void SetElapsed(float ElapsedSeconds)
	{
		m_Elapsed = ElapsedSeconds;
	}

	public float GetElapsed()
	{
		return m_Elapsed;
	}

	public int GetElapsedMilliseconds()
	{
		// Truncates, so 1.2345 seconds gives 1234.
		return (int)( m_Elapsed * 1000 );
	}

	public string GetElapsedAsClockTime()
	{
		// Hours wrap at 12 and 0 shows as 12, and seconds are not passed. For example, 3725
		// seconds gives "01:02", and 0 gives "12:00".
		int iHour = ((int)m_Elapsed / 3600) % 12;
		int iMin = ((int)m_Elapsed / 60) % 60;
		if( iHour == 0 ) iHour = 12;
		return string.Format(m_DisplayFormat, iHour, iMin);
	}

	public string GetElapsedAsTotal()
	{
		int iHour = ((int)m_Elapsed / 3600) % 12;
		int iMin = ((int)m_Elapsed / 60) % 60;
		int iSec = ((int)m_Elapsed % 60);
		
		// Leading zero units are dropped: 3725 gives "01:02:05", 125 gives "02:05", and 5 gives
		// ":05". Hours also wrap at 12, so exactly 43200 seconds gives ":00".
		if( iHour > 0 )
		{
			return string.Format("{0:D2}:{1:D2}:{2:D2}", iHour, iMin, iSec);
		}
		else if( iMin > 0 )
		{
			return string.Format("{0:D2}:{1:D2}", iMin, iSec);
		}
		else
		{
			return string.Format(":{0:D2}", iSec);
		}
	}

	public bool GetIsRunning()
	{
		return m_IsRunning;
	}

	public void Reset()
	{
		m_Elapsed = m_ResetTime;
	}

	public void Pause()
	{
		m_IsRunning = false;
	}

	public void Go()
	{
		m_IsRunning = true;
	}
}
