using UnityEngine;

/// <summary>
/// Opens and closes the UI panels, telling each panel as it activates and before it deactivates.
/// </summary>
public class GUIManager : MonoBehaviour
{
    public static GUIManager instance;

    public RectTransform uiCanvasRectTransform;

    void Awake()
    {
        instance = this;
    }

    public void OpenPanel(GameObject panel)
    {
        panel.SetActive(true);
        panel.SendMessage("OnPanelActivating");
    }

    public void ClosePanel(GameObject panel)
    {
        panel.SendMessage("OnPanelDeactivating");
        panel.SetActive(false);
    }
}
