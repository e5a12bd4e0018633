/*
 * Builds one cell per cat key in the saved level map, in ascending key order, and keeps them by
 * key so a level-up refreshes just that cell. Start tells the tutorial the list exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReinfocementCatList : MonoBehaviour {
	[SerializeField]
	ReinfCatTutorialController rCatTutorialController;
	[SerializeField]
	GameObject cellPrefab;
	[SerializeField]
	Transform content;
	[SerializeField]
	GameObject catWindow;

	NDUserData ndUserData;
	Dictionary<int, ReinfocementCatLiseCell> DictCell = new Dictionary<int, ReinfocementCatLiseCell>();

	public void Initialize() {
		ndUserData = NDUserData.Instance;
		var keys = new List<int>(ndUserData.saveData.CatLevel.Keys);
		keys.Sort();
		for (int i = 0; i < keys.Count; i++) {
			var cell = Instantiate(cellPrefab);
			cell.transform.SetParent(content);
			cell.transform.localPosition = Vector3.zero;
			cell.transform.localScale = Vector3.one;
			// Add throws if the key is already present, as on a second Initialize call.
			DictCell.Add(keys[i], cell.GetComponent<ReinfocementCatLiseCell>());
			DictCell[keys[i]].Initialize(keys[i] - 1);
		}
	}

	public void UpdateLevel(int id) {
		DictCell[id].CheckLevel();
	}

	void Start() {
		rCatTutorialController.CreatedList();
	}
}
