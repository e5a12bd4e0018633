/*
 * Shows a cat's thumbnail by setting the serialized Image's sprite to the one CatsData returns for
 * the given id.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatThumbnailView : MonoBehaviour
{
	[SerializeField]
	private Image catThumbnailImage;

	private CatsData catData;

	public void ShowThumbnail(int catId)
	{
		var catData = CatsData.Instance;
		this.catThumbnailImage.sprite = catData.GetCatThumbSprite (catId);
	}
}
