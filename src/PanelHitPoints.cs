/*
 * Keeps a UI slider placed over a Spawnable on screen and showing that Spawnable's hit points.
 * SetSpawnable picks the target. After that, every Update projects the target's world position
 * through the game camera into canvas units and copies its hit-point percentage into the slider.
 * Until a target is set, the panel neither moves nor changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelHitPoints : MonoBehaviour
{
    public Slider progressBar;

    private Spawnable mySpawnable = null;

    private RectTransform myRectTransform;

    private void Awake()
    {
        myRectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        UpdatePosition();
        UpdateValue();
    }

    public void SetSpawnable(Spawnable newSpawnable)
    {
        mySpawnable = newSpawnable;

        Vector3 pos = myRectTransform.localPosition;
        // Only the local z is zeroed here; UpdatePosition sets x and y every frame.
        pos.z = 0f;
        myRectTransform.localPosition = pos;
    }

    private void UpdatePosition()
    {
        if ( null != mySpawnable )
        {
            Vector2 playerPositionOnScreen = GameManager.instance.gameCamera.WorldToViewportPoint( mySpawnable.transform.position );
            // Viewport x is scaled to canvas width and measured from the centre, and y is measured
            // from the bottom. On an 800x600 canvas, viewport (0.5, 0.25) gives (0, 150).
            Vector2 UI_Element_Position = new Vector2( ( ( playerPositionOnScreen.x * GUIManager.instance.uiCanvasRectTransform.sizeDelta.x ) - ( GUIManager.instance.uiCanvasRectTransform.sizeDelta.x * 0.5f ) ), ( playerPositionOnScreen.y * GUIManager.instance.uiCanvasRectTransform.sizeDelta.y ) );
            myRectTransform.anchoredPosition = UI_Element_Position;
        }
    }

    private void UpdateValue()
    {
        if ( ( null != mySpawnable ) && ( null != progressBar ) )
        {
            progressBar.value = mySpawnable.GetHitPointsAsPercent();
        }
    }
}
