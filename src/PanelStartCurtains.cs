/*
 * Plays the curtain-opening animation on every bar animator, then closes this panel through
 * GUIManager when a Finished message arrives during the opening. Reset returns the bars to "Idle"
 * so the curtains can open again.
 */
using UnityEngine;

public class PanelStartCurtains : MonoBehaviour
{
    public Animator[] barAnimators;

    private bool isOpening = false;
    private bool curtainsOpen = false;
	
	private void OnEnable()
    {
        Messenger< GameObject >.AddListener( gameObject, MsgKeys.Finished, OnFinished );
    }

    private void OnDisable()
    {
        Messenger< GameObject >.RemoveListener( gameObject, MsgKeys.Finished, OnFinished );
    }

	private void OnFinished( ref GameObject go )
	{
		// Finished messages outside an opening are ignored, so the panel closes only after
		// OpenCurtains starts.
		if ( true == isOpening )
		{
            GUIManager.instance.ClosePanel( gameObject );
			isOpening = false;
            curtainsOpen = true;
		}
	}
	
	public void OpenCurtains()
	{
        // curtainsOpen blocks a second opening until Reset clears it.
        if ( ( false == curtainsOpen ) && ( null != barAnimators ) && ( barAnimators.Length > 0 ) )
        {
            isOpening = true;

            for ( int i = 0; i < barAnimators.Length; i++ )
            {
                barAnimators[i].Play( "Open" );
            }
        }
	}

	public void Reset()
	{
        if ( ( null != barAnimators ) && ( barAnimators.Length > 0 ) )
        {
		    for ( int i = 0; i < barAnimators.Length; i++ )
		    {
			    barAnimators[i].Play( "Idle" );
            }
	    }

        curtainsOpen = false;
	}
}
