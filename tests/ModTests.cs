// The mod's jobs, through Plugin.OnEnable and the stand-in game as the loader joins them. They share
// the static hooks and vine table, so they stay in this one class, which xunit runs in sequence.
using System;
using System.Collections.Generic;
using System.IO;
using Saint_ClimbaleTounge;
using SlugTemplate;
using UnityEngine;
using Xunit;

public class ModTests
{
    /// <summary>
    /// A static constructor runs once before the class is first used, so OnEnable runs once for the
    /// whole class, and whatever it adds to the static events of namespace On stays for every test
    /// that follows.
    /// </summary>
    static ModTests() => new Plugin().OnEnable();

    /// <summary>
    /// Loaded runs the On.Room.Loaded hooks, which is where a room can get a vine system; a plain
    /// new Room keeps climbableVines null, which the bare rooms below rely on.
    /// </summary>
    static Room LoadedRoom()
    {
        var room = new Room();
        room.Loaded();
        return room;
    }

    // Creates a player and places it as the game does: AddObject, then NewRoom.
    static Player Place(string slugcat, Room room, float x)
    {
        var player = new Player(new AbstractCreature(slugcat), new World());
        room.AddObject(player);
        // NewRoom comes after AddObject, so NewRoom hooks already find the player in room.objects,
        // but the chunks still sit at (0, 0) until the two lines below move them.
        player.NewRoom(room);
        player.bodyChunks[0].pos = new Vector2(x, 100);
        player.bodyChunks[1].pos = new Vector2(x, 83);
        return player;
    }

    static DummyVine VineOf(Player player)
    {
        // Assert.True fails the test right here when the player has no entry, instead of handing a
        // null vine to the caller.
        Assert.True(SaintToungePatch.SaintToungeTable.TryGetValue(player, out DummyVine vine));
        return vine;
    }

    // A Saint at x 100 with its tongue shot to (200, 100), and another player climbing it at x 180.
    static (Player saint, Player climber) Climbing()
    {
        Room room = LoadedRoom();
        Player saint = Place("Saint", room, 100);
        // With the ideal length of 100 and the unit direction (1, 0), the rope's end lands at
        // (100, 100) + (100, 0) = (200, 100).
        saint.tongue.Shoot(new Vector2(1, 0));
        Player climber = Place("Survivor", room, 180);
        climber.animation = Player.AnimationIndex.VineGrab;
        // Each Update runs UpdateAnimation, which in VineGrab calls BeingClimbedOn on the vine the
        // main chunk overlaps, or else drops the animation to None.
        for (int frame = 0; frame < 3; frame++)
            climber.Update(false);
        return (saint, climber);
    }

    // Extras' flag is static, so this is the only test that runs a mods init.
    [Fact]
    public void ModsInitRunsTheLoaderOnceAfterTheGameAndLogsItsFailure()
    {
        var calls = new List<string>();
        On.RainWorld.hook_OnModsInit init = Extras.WrapInit(rainWorld =>
        {
            calls.Add("loader");
            throw new InvalidOperationException("no sprites");
        });
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            init(rainWorld => calls.Add("game"), new RainWorld());
            init(rainWorld => calls.Add("game"), new RainWorld());
        }
        finally { Console.SetOut(console); }
        // Both calls run the game's original first; only the first call reaches the loader, and
        // its exception has to stay inside init, or this line would never be reached.
        Assert.Equal(new[] { "game", "loader", "game" }, calls);
        Assert.Contains("no sprites", log.ToString());
    }

    [Fact]
    public void RoomLoadAddsAVineSystemOnlyWhereThereIsNone()
    {
        Room bare = LoadedRoom();
        Assert.Contains(bare.climbableVines, bare.objects);

        // The room is given a system before Loaded, so Assert.Same checks that the hook keeps that
        // very instance rather than replacing it.
        var own = new ClimbableVinesSystem();
        var withVines = new Room { climbableVines = own };
        withVines.Loaded();
        Assert.Same(own, withVines.climbableVines);
        Assert.Empty(withVines.objects);
    }

    [Fact]
    public void APlacedSaintHasItsVineInTheRoomAndATonguelessPlayerNone()
    {
        Room room = LoadedRoom();
        Player saint = Place("Saint", room, 100);
        Place("Survivor", room, 200);
        // The Player constructor gives a tongue only to a Saint, so the expected list holds the
        // Saint's vine alone.
        Assert.Equal(new IClimbableVine[] { VineOf(saint) }, room.climbableVines.vines);
    }

    [Fact]
    public void EnteringARoomWithoutVinesMovesTheVineIntoANewSystemOnce()
    {
        Room first = LoadedRoom();
        Player saint = Place("Saint", first, 100);
        var bare = new Room();
        // Entering the same bare room twice must still leave a single vine there, and none in the
        // first room.
        saint.NewRoom(bare);
        saint.NewRoom(bare);
        Assert.Contains(bare.climbableVines, bare.objects);
        Assert.Same(VineOf(saint), Assert.Single(bare.climbableVines.vines));
        Assert.Empty(first.climbableVines.vines);
    }

    [Fact]
    public void AnotherPlayerClimbsTheAttachedTongueAndLengthensItOnce()
    {
        (Player saint, Player climber) = Climbing();
        // 208 and 115 are compared against the 200 and 100 a Tongue starts with, and layer 0
        // against Creature's default of 1.
        Assert.Equal((208f, 115f, 0), (saint.tongue.maxRopeLength, saint.tongue.idealRopeLength, climber.collisionLayer));

        // The first positions run up the body from the lower chunk; the last is the rope's end.
        DummyVine vine = VineOf(saint);
        Assert.True(83 < vine.Pos(1).y && vine.Pos(1).y < vine.Pos(2).y && vine.Pos(2).y < 100);
        Assert.Equal(new Vector2(200, 100), vine.Pos(vine.TotalPositions() - 1));

        // Release only sets the mode to Retracted; the two asserts that follow expect the vine to
        // follow that mode.
        saint.tongue.Release();
        Assert.False(vine.CurrentlyClimbable());
        Assert.Equal(new Vector2(-10000, -10000), vine.Pos(4));
    }

    [Fact]
    public void TheOwnersUpdateTakesBackTheClimbWhenTheClimberLetsGo()
    {
        (Player saint, Player climber) = Climbing();
        // The climber runs no update after letting go, so the restored 200, 100 and layer 1 must
        // come from the Saint's Update.
        climber.animation = Player.AnimationIndex.None;
        saint.Update(false);
        Assert.Equal((200f, 100f, 1), (saint.tongue.maxRopeLength, saint.tongue.idealRopeLength, climber.collisionLayer));
    }

    [Fact]
    public void TheOwnerLetsGoOfItsOwnTongueButClimbsAnothers()
    {
        Room room = LoadedRoom();
        Player saint = Place("Saint", room, 100);
        // Both players are Saints, so each has a tongue, but only the first shoots; the second's
        // main chunk at (160, 100) lies on that rope between (100, 100) and (200, 100).
        Player other = Place("Saint", room, 160);
        saint.tongue.Shoot(new Vector2(1, 0));
        saint.animation = Player.AnimationIndex.VineGrab;
        other.animation = Player.AnimationIndex.VineGrab;
        saint.Update(false);
        other.Update(false);
        Assert.Equal(Player.AnimationIndex.None, saint.animation);
        Assert.Equal(Player.AnimationIndex.VineGrab, other.animation);
        Assert.Equal(0, other.collisionLayer);
    }

    [Fact]
    public void RemoveVineTakesTheVineOutAndLeavesARoomWithoutASystemAlone()
    {
        Room room = LoadedRoom();
        Player saint = Place("Saint", room, 100);
        SaintToungePatch.RemoveVine(room, saint);
        Assert.Empty(room.climbableVines.vines);

        var bare = new Room();
        // The bare room has no system, so this checks that RemoveVine leaves climbableVines null
        // instead of creating one.
        SaintToungePatch.RemoveVine(bare, saint);
        Assert.Null(bare.climbableVines);
    }
}
