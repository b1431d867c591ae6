/*
 * Base behaviour for a toggled power effect. Activate shows or hides it by fading a sprite between
 * two colours, switching its collider object, and starting or stopping a looping MasterAudio sound
 * group and particle emission. The fade runs on a Timer stepped in Update while the game is
 * unpaused. The power also answers GetDamagePerSecond messages with its own rate. Its hooks are
 * virtual for subclasses to extend.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SuperPower : MonoBehaviour
{
    [Header( "Rendering" )]
    public SpriteRenderer mySpriteRenderer;
    public Collider myCollider;
	public string loopingSoundGroupName;
    public Color colorActivated;
    public Color colorDeactivated;
    public ParticleSystem[] fxToClearImmediately;
    public ParticleSystem[] fxToFade;
    public float damagePerSecond = 1f;

    protected Color colorStartFade;
    protected Color colorEndFade;
    protected Timer lerpColorTimer;
    public float timeToLerpColors = 0.2f;
    
    protected virtual void OnEnable()
    {
        Messenger< float >.AddListener( gameObject, MsgKeys.GetDamagePerSecond, OnGetDamagePerSecond );
    }

    protected virtual void OnDisable()
    {
        Messenger< float >.RemoveListener( gameObject, MsgKeys.GetDamagePerSecond, OnGetDamagePerSecond );
    }

    protected virtual void Update()
    {
        // The colour fade freezes while the game is paused.
        if ( false == GameManager.instance.IsGamePaused() )
        {
            UpdateColor();
        }
    }

    public virtual void Activate( bool activate, bool immediate = false )
    {
        if ( null != mySpriteRenderer )
        {
            if ( true == activate )
            {
                // On deactivation the sprite stays visible until the fade ends, and then hides
                // only if the end colour is fully transparent.
                mySpriteRenderer.gameObject.SetActive( true );
            }

            // The fade starts from the current colour, so reversing mid-fade continues from
            // wherever the colour is.
            colorStartFade = mySpriteRenderer.color;
            colorEndFade = activate ? colorActivated : colorDeactivated;

            // A fade time of zero or less, or an immediate request, sets the end colour at once
            // and ends any running fade.
            if ( ( timeToLerpColors > 0f ) && ( false == immediate ) )
            {
                lerpColorTimer = new Timer( timeToLerpColors );
            }
            else
            {
                lerpColorTimer = null;
                mySpriteRenderer.color = colorEndFade;
            }
        }
		
		if ( null != myCollider )
		{
			myCollider.gameObject.SetActive( activate );
		}

		if ( true == activate )
		{
			MasterAudio.PlaySound( loopingSoundGroupName );
		}
		else
		{
			MasterAudio.StopAllOfSound( loopingSoundGroupName );
		}


        // These systems lose their live particles at once, while fxToFade below only stops
        // emitting and lets existing particles finish.
        foreach( ParticleSystem system in fxToClearImmediately )
        {
            var emission = system.emission;
            emission.enabled = activate;
            system.Clear();
        }

        foreach( ParticleSystem system in fxToFade )
        {
            var emission = system.emission;
            emission.enabled = activate;
        }
    }

    /// <summary>
    /// The caller's ref value is overwritten, so the sender reads back this power's damage per
    /// second.
    /// </summary>
    protected virtual void OnGetDamagePerSecond( ref float dps )
    {
        dps = damagePerSecond;
    }
    
    protected virtual void UpdateColor()
    {
        if ( null != lerpColorTimer )
        {
            lerpColorTimer.Update( Time.deltaTime );
            float percent = lerpColorTimer.GetElapsedAsPercent();
            mySpriteRenderer.color = Color.Lerp( colorStartFade, colorEndFade, percent );

            // With a 0.2-second fade, 0.1 seconds elapsed gives the halfway colour; at 1 or more
            // the fade ends.
            if ( 1f <= percent )
            {
                lerpColorTimer = null;
                mySpriteRenderer.color = colorEndFade;
                // The sprite is hidden only when the end alpha is exactly zero.
                if ( 0f == colorEndFade.a )
                {
                    mySpriteRenderer.gameObject.SetActive( false );
                }
            }
        }
    }
}
