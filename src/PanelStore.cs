/*
 * Character-select store panel. Activation resolves the UI layer and previews the selected
 * character. Each change of character destroys the old preview model, spawns the new prefab under
 * the preview transform and then refreshes the coins, name, description and Play/Unlock buttons
 * from DataManager. A PurchasedCharacter message plays an effect and refreshes the buttons. The
 * renderer's sorting layer is set shortly after spawning through a delayed Invoke. Deactivation
 * destroys the preview and marks the index as -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelStore : MonoBehaviour
{
    public Text textCoinsAmount;
    public Text textDescription;
    public Text textTitle;
    public Button buttonUnlock;
    public Text textButtonCostValue;
    public Button buttonPlay;
    public BasicEffect fxPurchasedCharacter;

    public Transform transformJumperPreview;
    public Vector3 scaleJumperPreview;
	
	/// <summary>
	/// This is used directly as a sorting layer ID, not as a layer name.
	/// </summary>
	public int sortingLayerUIUniqueID = 1319504681;
    public int sortingLayerOrder = 100;

    private GameObject gameObjectCharacterPreview;
	/// <summary>
	/// A value of -1 means no preview since the panel was last deactivated.
	/// </summary>
	private int currentCharacterPreview = -1;
    private int layerUI = -1;
	
    private void OnEnable()
    {
        Messenger< int >.AddListener( gameObject, MsgKeys.PurchasedCharacter, OnPurchasedCharacter );
    }

    private void OnDisable()
    {
        Messenger< int >.RemoveListener( gameObject, MsgKeys.PurchasedCharacter, OnPurchasedCharacter );
    }
	
	public void OnPanelActivating()
	{
        // This must be resolved before SetCharacterPreview, because RefreshValues assigns this
        // layer to the new model.
        layerUI = LayerMask.NameToLayer( Constants.LayerNameUI );
        
        SetCharacterPreview( DataManager.instance.getSelectedCharacter() );
	}

    public void OnPanelDeactivating()
    {
        if ( null != gameObjectCharacterPreview )
        {
            Destroy( gameObjectCharacterPreview );
            gameObjectCharacterPreview = null;
        }

        currentCharacterPreview = -1;
    }

    private void OnPurchasedCharacter( ref int characterIndex )
    {
        BasicEffect.PlayEffect( buttonPlay.gameObject, fxPurchasedCharacter );

        RefreshValues();
    }

    public int GetCharacterIndex()
    {
        return currentCharacterPreview;
    }

    public void SetCharacterPreview( int newCharacterIndex )
    {
        currentCharacterPreview = newCharacterIndex;

        RefreshValues();
    }

    /// <summary>
    /// The index wraps past either end. With 5 characters, 4 + 1 becomes 0 and 0 - 1 becomes 4.
    /// </summary>
    public void ChangeCharacterPreview( int adjustIndex )
    {
        currentCharacterPreview += adjustIndex;
        if ( currentCharacterPreview >= DataManager.instance.getCharacterCount() )
        {
            currentCharacterPreview = 0;
        }
        else if ( currentCharacterPreview < 0 )
        {
            currentCharacterPreview = DataManager.instance.getCharacterCount() - 1;
        }

        RefreshValues();
    }

	private void RefreshValues()
	{
        Jumper characterJumper = null;

        if ( null != transformJumperPreview )
        {
            // The old model is destroyed first, so at most one preview instance exists under the
            // transform.
            if ( null != gameObjectCharacterPreview )
            {
                Destroy( gameObjectCharacterPreview );
                gameObjectCharacterPreview = null;
            }

            gameObjectCharacterPreview = Instantiate( DataManager.instance.getCharacterPrefab( currentCharacterPreview ) );
            if ( null != gameObjectCharacterPreview )
            {
                gameObjectCharacterPreview.transform.parent = transformJumperPreview;
                gameObjectCharacterPreview.transform.localPosition = Vector3.zero;
                gameObjectCharacterPreview.transform.localScale = scaleJumperPreview;
                
                Utilities.AssignHierarchyLayer( gameObjectCharacterPreview, layerUI );
                
				// Sorting is applied 0.01 seconds later, by method name, through
				// SetSortingLayerOnPreview.
				Invoke( "SetSortingLayerOnPreview", 0.01f );

                characterJumper = gameObjectCharacterPreview.GetComponent<Jumper>();
            }
        }

        if ( null != textCoinsAmount )
        {
            textCoinsAmount.text = DataManager.instance.getTotalCoins().ToString( "F0" );
        }

        // Without a Jumper component on the preview, the title, description and buttons keep their
        // previous values.
        if ( null != characterJumper )
        {
            if ( null != textTitle )
            {
                textTitle.text = characterJumper.getName();
            }

            if ( null != textDescription )
            {
                textDescription.text = characterJumper.getDescription();
            }

            int characterCost = DataManager.instance.getCharacterCost( currentCharacterPreview );

            if ( characterCost < 0 ) // Unlocked
            {
                if ( null != buttonPlay )
                {
                    buttonPlay.gameObject.SetActive( true );
                }
        
                if ( null != buttonUnlock )
                {
                    buttonUnlock.gameObject.SetActive( false );
                }
            }
            else // Locked
            {
                if ( null != buttonPlay )
                {
                    buttonPlay.gameObject.SetActive( false );
                }

                if ( null != buttonUnlock )
                {
                    buttonUnlock.gameObject.SetActive( true );

                    // Unlock can only be clicked when coins cover the cost. For example, 250 coins
                    // against a cost of 300 leaves it disabled.
                    buttonUnlock.interactable = DataManager.instance.getTotalCoins() >= characterCost;
                }

                if ( null != textButtonCostValue )
                {
                    textButtonCostValue.text = characterCost.ToString( "F0" );
                }
            }
		}
	}

    private void SetSortingLayerOnPreview()
    {
        if ( null != gameObjectCharacterPreview )
        {
            // Only the first SkinnedMeshRenderer found in the preview's hierarchy gets the sorting
            // values.
            SkinnedMeshRenderer mesh = gameObjectCharacterPreview.transform.GetComponentInChildren<SkinnedMeshRenderer>();
            mesh.sortingLayerID = sortingLayerUIUniqueID;
            mesh.sortingOrder = sortingLayerOrder;
        }
    }
}
