using UnityEngine;

public class TimeTicker : MonoBehaviour
{
	public bool m_ShowTicking = true;
	
    public void Update()
	{
		if( m_ShowTicking )
		{
			// The renderer is hidden on even whole seconds of game time and shown on odd ones, a
			// two-second blink.
			if( (int)Time.time % 2 == 0 )
			{
				// Kind of hacky, but should work without race conditions :)
				gameObject.GetComponent<Renderer>().enabled = false;
			}
			else
			{
				gameObject.GetComponent<Renderer>().enabled = true;
			}
		}
	}
}
