/*
 * Runs the mod through Host and the stubs. Five tests build a level from attribute strings with
 * Host.Run and compare the Tumor positions it leaves, and one of them also captures the console to
 * see a sound. One test checks what loading the module fills in, and the last builds a Tumor and
 * players by hand.
 */
using System;
using System.IO;
using System.Linq;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.LivingBreathingHelper;
using Celeste.Mod.LivingBreathingHelper.Entities;
using Microsoft.Xna.Framework;
using Monocle;
using Xunit;

public class MotherTests
{
	private static string[] growing = { "angerRadius=50", "growTime=0.1", "jumpSize=8" };

	/// <summary>
	/// Tracker order is insertion order, so the last position is the tip, the same one Host
	/// reports.
	/// </summary>
	private static Vector2[] Nodes(Level level) => level.Tracker.GetEntities<Tumor>().Select(t => t.Position).ToArray();

	[Fact]
	public void LoadingFillsTheModule()
	{
		EverestModule module = Host.LoadModule();
		Assert.Same(module, LivingBreathingHelperModule.Instance);
		Assert.IsType<LivingBreathingHelperModuleSettings>(LivingBreathingHelperModule.Settings);
		Assert.IsType<LivingBreathingHelperModuleSession>(LivingBreathingHelperModule.Session);
		Assert.IsType<LivingBreathingHelperModuleSaveData>(LivingBreathingHelperModule.SaveData);
		Assert.Equal(LogLevel.Info, Logger.Levels["LivingBreathingHelperModule"]);
	}

	[Fact]
	public void PlacedMotherWakesWithItsFirstNode()
	{
		Level level = Host.Run("player=100,0,1");
		Assert.Single(level.Tracker.GetEntities<Mother>());
		Assert.Equal(new[] { Vector2.Zero }, Nodes(level));
	}

	[Fact]
	public void GrowsTowardThePlayerUpToTheCap()
	{
		StringWriter output = new StringWriter();
		// Audio.Play in the stubs prints each sound to the console, so capturing the output shows
		// the grow sound played at the second node, (8, 0).
		Console.SetOut(output);
		Level level = Host.Run([.. growing, "growSound=event:/grow", "player=30,0,12"]);
		Assert.Equal(new[] { Vector2.Zero, new Vector2(8, 0), new Vector2(16, 0) }, Nodes(level));
		Assert.Contains("sound event:/grow at {X:8 Y:0}", output.ToString());
		Assert.Equal(3, Nodes(Host.Run([.. growing, "maximumNodeCount=3", "player=30,0,60"])).Length);
		// A player on the tip: the new node lands on the tip.
		Assert.Equal(new[] { Vector2.Zero, Vector2.Zero }, Nodes(Host.Run([.. growing, "player=0,0,6"])));
	}

	[Fact]
	public void WormFacesItsWayAndCrawlsAtTheCap()
	{
		// The later angerRadius=1000 replaces the shared 50 because Run writes attributes into one
		// dictionary. The expected nodes have crawled to 32, 40 and 48, still 8 apart, and a tip
		// rotation of 0 faces +X.
		Level level = Host.Run([.. growing, "wormMode=true", "maximumNodeCount=3", "angerRadius=1000", "player=500,0,36", "player=5000,0,20"]);
		Assert.Equal(new[] { new Vector2(32, 0), new Vector2(40, 0), new Vector2(48, 0) }, Nodes(level));
		Assert.Equal(0, level.Tracker.GetEntities<Tumor>()[^1].Get<Sprite>().Rotation);
	}

	[Fact]
	public void ShrinksToTheFirstNodeOutOfReach()
	{
		Level level = Host.Run([.. growing, "shrinkTime=0.1", "player=30,0,18", "player=500,0,60"]);
		Assert.Equal(new[] { Vector2.Zero }, Nodes(level));
	}

	[Fact]
	public void GrowsOnlyWhileTheFlagIsSet()
	{
		// Without setflag the session lacks door and only the first node exists. Setflag adds door
		// before the Mother is created.
		Assert.Single(Nodes(Host.Run([.. growing, "flag=door", "player=30,0,12"])));
		Assert.Equal(3, Nodes(Host.Run([.. growing, "flag=door", "setflag=door", "player=30,0,12"])).Length);
	}

	[Fact]
	public void NodeTurnsKillsAfterItsGraceAndLeavesOnceRemoved()
	{
		Level level = new Level();
		Tumor node = new Tumor(Vector2.Zero, false, 6, 4, "tumor", 1);
		Player player = new Player(new Vector2(3, 0));
		level.Add(node);
		level.Add(player);
		// After twenty frames with the player 3 units from the node, the player is still alive.
		// The test expects death on the twenty-first frame.
		for (int i = 0; i < 20; i++) level.Update();
		Assert.False(player.Dead);
		Assert.Equal(3, node.Get<Sprite>().Rotation, 4);
		level.Update();
		Assert.True(player.Dead);

		// Called directly here, Removing leaves no Tumor in the tracker, and a player placed on
		// the old spot survives.
		node.Removing();
		level.Add(player = new Player(Vector2.Zero));
		for (int i = 0; i < 20; i++) level.Update();
		Assert.False(player.Dead);
		Assert.Empty(Nodes(level));
	}
}
