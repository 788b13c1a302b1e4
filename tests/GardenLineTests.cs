using System.Linq;
using Player;
using Xunit;

public class GardenLineTests : GameTest
{
	const string Garden = "Garden(Clone)/";

	static int Harvests { get { return Data.Harvested.Sum() + Data.RareHarvested.Sum(); } }

	[Fact]
	public void Lines() {
		StartGame();
		Data.Coin = 500;
		Game.Wait(1);
		Assert.Equal("50", Text(Garden + "Line_1/Buy"));
		Tap(Garden + "Line_1/Buy");
		Game.Wait(0.1f);
		Assert.Equal("Open this line of pots with coins?", Text("MessageBox(Clone)/Desc"));
		Tap("MessageBox(Clone)/Double/Button2");
		Game.Wait(1);
		Assert.Equal(500, Data.Coin);
		Tap(Garden + "Line_1/Buy");
		Game.Wait(0.1f);
		Tap("MessageBox(Clone)/Double/Button1");
		Game.Wait(1);
		Assert.Equal(450, Data.Coin);
		Assert.Contains("[sound] sfx_Buy", Output.ToString());
		Assert.Null(Find(Garden + "Line_1/Buy"));

		// The bought line's pots (planted ready while it was locked) become ready and are harvested at once.
		Assert.True(Game.WaitUntil(() => Find(Garden + "Line_1/Get") != null, 5));
		Tap(Garden + "Line_1/Get");
		Game.Wait(0.1f);
		Assert.Equal(3, Harvests);
		// Three pots paying 20 to 30 coins each give 510 to 540 in total.
		Assert.InRange(Data.Coin, 450 + 3 * 20, 450 + 3 * 30);
		Game.Wait(1);
		Assert.Null(Find(Garden + "Line_1/Get"));
	}

	[Fact]
	public void LockedLinePotsGrowButCannotBeHarvested() {
		StartGame();
		Game.Wait(3);
		Assert.Equal("flower_full", Sprite(Garden + "Flower_03/Flower"));
		Assert.Null(Find(Garden + "Flower_03/Complete"));
		Assert.Null(Find(Garden + "Line_1/Get"));
		Tap(Garden + "Flower_03");
		Game.Wait(1);
		Assert.Null(Find("FlowerPop(Clone)"));
		Assert.Equal(0, Harvests);
		Assert.NotNull(Find(Garden + "Flower_00/Complete"));
	}

	[Fact]
	public void Spiders() {
		StartGame();
		// Spiders arrive at random, so this waits long and checks often.
		Assert.True(Game.WaitUntil(() => Find("SmallSpider(Clone)") != null, 300, 0.1f), "no small spider came");
		int coin = Data.Coin;
		Tap("SmallSpider(Clone)");
		Assert.Equal(coin + 5, Data.Coin);
		// The first tap pays 5 coins, and the spider then refuses further taps.
		Assert.False(Game.Tap("SmallSpider(Clone)"));
		Assert.Equal(coin + 5, Data.Coin);
		Game.Step();
		Assert.Equal("reward_coin", Sprite("SmallSpider(Clone)/Reward"));
		Assert.Contains("[sound] sfx_GetSpider", Output.ToString());
		Assert.True(Game.WaitUntil(() => Find("SmallSpider(Clone)") == null, 3));

		Assert.True(Game.WaitUntil(() => Find("BigSpider(Clone)") != null, 300, 0.1f), "no big spider came");
		coin = Data.Coin;
		int cash = Data.Cash;
		Tap("BigSpider(Clone)");
		Assert.False(Game.Tap("BigSpider(Clone)"));
		Game.Step();
		// The big spider pays either one star or 20 coins, so which one it paid is read from the
		// change in Cash.
		bool star = Data.Cash != cash;
		Assert.Equal(star ? coin : coin + 20, Data.Coin);
		Assert.Equal(star ? cash + 1 : cash, Data.Cash);
		Assert.Equal(star ? "reward_star" : "reward_coin", Sprite("BigSpider(Clone)/Reward"));
		Assert.Contains("[sound] sfx_GetBigSpider", Output.ToString());
	}

	// Harvests line 0 whenever it is ready, so that its pots keep growing, until a mini boost comes.
	static UIBehaviour_Flower WaitForMiniBoost() {
		Assert.True(Game.WaitUntil(() => { Game.Tap(Garden + "Line_0/Get"); return Find("MiniBoost(Clone)") != null; }, 600, 0.1f), "no mini boost came");
		// The boost reports the pot it sits on as its Parent.
		return Find("MiniBoost(Clone)").GetComponent<UIBehaviour_BoostMini>().Parent;
	}

	[Fact]
	public void MiniBoost() {
		StartGame();
		UIBehaviour_Flower flower = WaitForMiniBoost();
		// Untapped, it goes once its pot is ready.
		Assert.True(Game.WaitUntil(() => Find("MiniBoost(Clone)") == null, 300, 0.1f));
		Assert.Equal(0, flower.GetTotalSeconds());
		Game.Wait(3);
		Assert.NotNull(Find(Garden + flower.name + "/Complete"));

		int pot = WaitForMiniBoost().Index;
		double ready = Data.PotStatus[pot];
		Tap("MiniBoost(Clone)");
		Game.Step();
		// Tapping the boost cuts 60 s from the pot's ready time and shows the tonic effect.
		Assert.Equal(ready - 60, Data.PotStatus[pot]);
		Assert.Null(Find("MiniBoost(Clone)"));
		Assert.NotNull(Find("TonicEffect(Clone)"));
		Assert.Contains("[sound] sfx_Tonic", Output.ToString());
	}
}
