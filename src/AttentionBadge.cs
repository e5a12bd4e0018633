/*
 * Shows this badge object only when an enabled check finds an affordable upgrade: the next
 * location's price, or a next cat level whose cost and required acquisition count are both met.
 * Start runs Initialize, which caches the NDUserData and MasterDB singletons and evaluates once;
 * Refresh must be called again to re-evaluate.
 */
using UnityEngine;

/// <summary>
/// 強化可能なときに表示する「！」アイコン、もといバッジ
/// </summary>
public class AttentionBadge : MonoBehaviour
{
	[SerializeField]
	private bool reinforcementForest;
	[SerializeField]
	private bool reinforcementCat;

	private NDUserData ndUserData;
	private MasterDB mdb;

	public void Initialize()
	{
		this.ndUserData = NDUserData.Instance;
		this.mdb = MasterDB.Instance;

		Refresh ();
	}

	public void Refresh()
	{
		bool reinforced = (this.reinforcementForest && this.CheckReinforcementForest () )
						|| (this.reinforcementCat && this.CheckReinforcementCat());

		gameObject.SetActive ( reinforced );
	}

	private bool CheckReinforcementForest()
	{
		int currentLocation = ndUserData.GetUnlockLocation();
		int nextLocation = currentLocation + 1;
		var forestTable = mdb.LocaTable;
		// Looks up the location after the current unlock; when no such record exists, this check
		// reports false and the badge stays hidden for it.
		var record = forestTable.FindByPrimaryKey (nextLocation);
		if (record != null) {
			return record.Price <= ndUserData.GetMoney ();
		}
		return false;
	}

	private bool CheckReinforcementCat()
	{
		foreach (var cat in ndUserData.GetAcquisitionCat ()) {
			var record = mdb.CatTable.FindByPrimaryKey (cat.Key);
			// Levels are capped at 10, and below that the arrays are indexed by level minus one,
			// so level 3 reads CostArray[2] and UnlockCountArray[2], compared with money and the
			// owned count in cat.Value.
			int currentLv = System.Math.Min (10, ndUserData.GetCatLevel (record.Id));
			if( 10 > currentLv ){
				int price = record.CostArray [currentLv-1];
				int unlockLv = record.UnlockCountArray [currentLv-1];
				if (price <= ndUserData.GetMoney () && unlockLv <= cat.Value) {
					return true;
				}
			}
		}
		return false;
	}

	private void Start()
	{
		Initialize ();
	}
}
