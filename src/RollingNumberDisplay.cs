/*
 * Shows a number on a UI Text that counts up toward a target value at a fixed rate per second.
 * Each frame it raises the shown value, rewrites the text and, no more often than a set interval,
 * plays an effect while the count is rising. The display only counts upward; a lower target stops
 * the count without moving it back down.
 */
using UnityEngine;
using UnityEngine.UI;

public class RollingNumberDisplay : MonoBehaviour {
	public Text textAmount;
	public BasicEffect FXPositiveChange;
	
	public float rateOfChangePerSecond = 30.0f;
	public string formatString = "F0";
	public float replayFXTimeLimit = 0.5f;
	
	private float targetDisplayValue = 0.0f;
	private float currentDisplayValue = 0.0f;
	private Timer timerReplayFXLimit = null;
	
	private void Update() {		
		if(textAmount != null) {
			if(currentDisplayValue < targetDisplayValue) {
				currentDisplayValue += rateOfChangePerSecond * Time.deltaTime;
				// The clamp keeps the last step from overshooting. With a target of 100, a current
				// value of 99.5, a rate of 30 and a frame time of 0.1, the sum is 102.5 and it is
				// clamped to 100.
				currentDisplayValue = Mathf.Clamp(currentDisplayValue, -targetDisplayValue, targetDisplayValue);
				
				UpdateTextValue();
				
				// A running timer stops the effect from playing again until replayFXTimeLimit has
				// passed.
				if(timerReplayFXLimit == null) {
					if(FXPositiveChange != null) {
						PlayFX();
						timerReplayFXLimit = new Timer(replayFXTimeLimit,false);
					}
				} else {
					timerReplayFXLimit.Update(Time.deltaTime);
					
					if(timerReplayFXLimit.GetIsElapsed()) {
						timerReplayFXLimit = null;
					}
				}
			} else {
				// Clearing the timer once the count has caught up lets the next increase play the
				// effect at once.
				timerReplayFXLimit = null;
			}
		}
	}
	
	public void AddTargetValue(float incrementTargetValue) {
		targetDisplayValue+=incrementTargetValue;
	}
	
	public void SetTargetValue(float newTargetValue) {
		targetDisplayValue = newTargetValue;
	}
	
	public float GetTargetValue() {
		return targetDisplayValue;	
	}
	
	public float GetCurrentDisplayValue() {
		return currentDisplayValue;
	}
	
	/// <summary>
	/// Rewrites the text immediately, because Update only rewrites it while counting up.
	/// </summary>
	public void Reset() {
		currentDisplayValue = 0.0f;
		targetDisplayValue = 0.0f;
		
		UpdateTextValue();
	}
	
	private void UpdateTextValue() {
		if(textAmount != null) {
			textAmount.text = currentDisplayValue.ToString(formatString);
		}
	}
	
	private void PlayFX() {
		BasicEffect.PlayEffect(gameObject,FXPositiveChange,FXPositiveChange.m_PlayAtPosition);
	}
}
