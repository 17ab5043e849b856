namespace Valsara.Host
{
    /// <summary>
    /// `item-coin`: the game scene plus "ItemCoinTest" wired to its CoinSpawner (5000 laid out as coins at the
    /// start, 100 more after every coin update).
    /// </summary>
    public sealed class ItemCoinScene : SceneBuilder
    {
        public override string Name => "item-coin";

        public override void Build()
        {
            var parts = GameScene.BuildGame();
            var test = SceneKit.Obj("ItemCoinTest");
            SceneKit.Add<ItemCoinTest>(test, ("spawner", parts.Coins));
            SceneKit.Activate(test);
        }
    }
}
