/*
 * Fills one high-score row: place and score as plain integers, initials as given, and any
 * unassigned Text field is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class RectHighScoreEntry : MonoBehaviour
{
    public Text textPlace;
    public Text textScore;
    public Text textInitials;
    
    public void SetData( int place, int score, string initials )
    {
        if ( null != textPlace )
        {
            textPlace.text = place.ToString();
        }

        if ( null != textScore )
        {
            textScore.text = score.ToString();
        }

        if ( null != textInitials )
        {
            textInitials.text = initials;
        }
    }
}
