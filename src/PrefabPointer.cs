using UnityEngine;

/*
Used to define any component which points to a prefab.
*/
public class PrefabPointer : MonoBehaviour
{
	public GameObject m_Prefab;
	
	public void SetPrefab(GameObject Prefab)
	{
		m_Prefab = Prefab;
	}
	
	public int GetPrefabInstanceID()
	{
		return m_Prefab.GetInstanceID();
	}
	
	public string GetPrefabName()
	{
		return m_Prefab.name;
	}		
	
	/// <summary>
	/// Two pointers are equal when both point at the same prefab asset. m_Prefab must be set on
	/// both, or the ID lookup throws.
	/// </summary>
	public bool Is(PrefabPointer TestPrefabPointer)
	{
		return GetPrefabInstanceID() == TestPrefabPointer.GetPrefabInstanceID();
	}
}
