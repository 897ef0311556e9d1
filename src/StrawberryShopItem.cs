using UnityEngine;

/// <summary>
/// Something the shop sells and a character wears, known by its id.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Shop/StrawberryShopItem")]
public class StrawberryShopItem : MonoBehaviour
{
	public string id;

	protected bool setuppedForStartScene;

	public StrawberryShopItem Clone()
	{
		return (StrawberryShopItem)Instantiate(this);
	}

	public void SetupForStartScene()
	{
		setuppedForStartScene = true;
	}

	public bool IsSetuppedForStartScene()
	{
		return setuppedForStartScene;
	}

	public void EndStartScene()
	{
		setuppedForStartScene = false;
	}
}
