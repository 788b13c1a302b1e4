using System.Linq;

/// <summary>
/// The saved game: harvests, bought illustrations, pots, open lines and the wallet.
/// </summary>
[System.Serializable]
public class GameData
{
	public int[] Harvested;
	public int[] RareHarvested;
	public int[] SecretHarvested;
	public int[] RareSecretHarvested;
	public bool[] IllustUnlocked;		// normal creatures, then secret ones, then the master collection
	public double[] PotStatus;			// the time the pot is ready, -1 when empty
	public double[] PotStatusOriginal;	// the whole growth time of the planting
	public int[] PotPlanted;			// the creature id (kSecretMandrakeBase + id when secret), -1 when empty
	public bool[] PotRarePlanted;
	public bool[] FirstTimePlanted;
	public bool[] PotBundleUnlocked;
	public int Coin;
	public int Cash;

	/// <summary>
	/// A new game: every pot empty and only the first line open.
	/// </summary>
	public void Init() {
		int pots = Const.kFlowerCountPerGroup.Sum();
		Harvested = new int[Const.kMaxMandrakeCount];
		RareHarvested = new int[Const.kMaxMandrakeCount];
		SecretHarvested = new int[Const.kMaxSecretMandrakeCount];
		RareSecretHarvested = new int[Const.kMaxSecretMandrakeCount];
		IllustUnlocked = new bool[Const.kMaxMandrakeCount + Const.kMaxSecretMandrakeCount + 1];
		PotStatus = Enumerable.Repeat(-1.0, pots).ToArray();
		PotStatusOriginal = Enumerable.Repeat(-1.0, pots).ToArray();
		PotPlanted = Enumerable.Repeat(-1, pots).ToArray();
		PotRarePlanted = new bool[pots];
		FirstTimePlanted = Enumerable.Repeat(true, pots).ToArray();
		PotBundleUnlocked = new bool[Const.kFlowerCountPerGroup.Length];
		PotBundleUnlocked[0] = true;
		Coin = 0;
		Cash = 0;
	}
}
