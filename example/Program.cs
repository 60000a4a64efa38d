// The start: plays the host's part, the mod loader's and the game's, with the stand-ins in stubs/,
// and prints what the mod changed after each step. The mod's own Debug lines show as they come.
using System;
using SlugTemplate;
using UnityEngine;

new Plugin().OnEnable();
new RainWorld().OnModsInit();

var world = new World();
var room = new Room();
room.Loaded();
var bare = new Room();
Player saint = Place(new Player(new AbstractCreature("Saint"), world), room, 100);
Player climber = Place(new Player(new AbstractCreature("Survivor"), world), room, 180);
Show("Saint and a second player placed in a loaded room");

saint.tongue.Shoot(new Vector2(1, 0));
Show("Saint shot its tongue to the right");

climber.animation = Player.AnimationIndex.VineGrab;
for (int frame = 1; frame <= 3; frame++)
{
    climber.Update(false);
    saint.Update(false);
    Show($"second player climbs the tongue, frame {frame}");
}

climber.animation = Player.AnimationIndex.None;
saint.Update(false);
Show("second player let go, then the Saint updated");

saint.animation = Player.AnimationIndex.VineGrab;
saint.Update(false);
Show($"Saint grabbed its own tongue: its animation is now {saint.animation}");

bare.AddObject(saint);
saint.NewRoom(bare);
Show("Saint moved into a room that had no vine system");

static Player Place(Player player, Room room, float x)
{
    room.AddObject(player);
    player.NewRoom(room);
    player.bodyChunks[0].pos = new Vector2(x, 100);
    player.bodyChunks[1].pos = new Vector2(x, 83);
    return player;
}

void Show(string step)
{
    Console.WriteLine($"> {step}");
    Console.WriteLine($"  rope ideal {saint.tongue.idealRopeLength}, max {saint.tongue.maxRopeLength}; "
        + $"climber {climber.animation} on layer {climber.collisionLayer}; "
        + $"vines: first room {room.climbableVines.vines.Count}, second room {bare.climbableVines?.vines.Count.ToString() ?? "no system"}");
}
