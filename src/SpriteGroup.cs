/*
 * Returns the first serialized sprite with exactly that name, or null when none matches.
 */
using UnityEngine;

/// <summary>
/// スプライトをまとめて持ち、名前で引く。
/// </summary>
public class SpriteGroup : MonoBehaviour {
	[SerializeField]
	private Sprite[] sprites;

	public Sprite Find(string name) {
		foreach (var sprite in sprites) {
			if (sprite.name == name) {
				return sprite;
			}
		}
		return null;
	}
}
