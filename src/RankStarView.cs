/*
 * Shows a rank as stars: rank 3 on five images sets three on sprites and two off, and rank 0 or
 * less sets all off.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankStarView : MonoBehaviour {
	[SerializeField]
	Image[] starImageArray;
	[SerializeField]
	Sprite offImage;
	[SerializeField]
	Sprite onImage;

	public void SetRank(int rank) {

		for (int i = 0; i < starImageArray.Length; i++) {
			if (i < rank) {
				starImageArray[i].sprite = onImage;
			} else {
				starImageArray[i].sprite = offImage;
			}
		}
	}
}
