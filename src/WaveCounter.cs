/*
 * Adds one passed-score point when a wave-layer collider enters this trigger during player
 * control.
 */
using UnityEngine;

public class WaveCounter : MonoBehaviour
{
    public void OnTriggerEnter( Collider other )
    {
        if ( ( true == Utilities.IsInLayerMask( other.gameObject, GameManager.instance.layerWaves ) )
            && ( true == GameManager.instance.IsPlayerInControl() ) )
        {
            DataManager.instance.addToScorePassed( 1 );
        }
    }
}
