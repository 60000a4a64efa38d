// Stand-in for the game's own types: only what the mod calls, and what the example and tests need
// to play the game's part. Each hooked method runs the hooks in namespace On around a plain original.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RainWorld
{
    public void OnModsInit() => On.RainWorld.Run_OnModsInit(this, self => Debug.Log("game: mods init"));
}

public class World
{
}

public class AbstractCreature
{
    // The slugcat a player is created as; only the Saint has a tongue.
    public string slugcat;

    public AbstractCreature(string slugcat)
    {
        this.slugcat = slugcat;
    }
}

public class BodyChunk
{
    public Vector2 pos, vel;
    public float rad = 9f;
}

public class Creature
{
    public Room room;
    // A slugcat's two chunks: [0] the main, upper one, and [1] the lower one.
    public BodyChunk[] bodyChunks = { new BodyChunk(), new BodyChunk() };
    public int collisionLayer = 1;

    public BodyChunk mainBodyChunk => bodyChunks[0];

    public void ChangeCollisionLayer(int layer) => collisionLayer = layer;
}

public class Player : Creature
{
    public enum AnimationIndex { None, VineGrab }

    public AnimationIndex animation;
    public Tongue tongue;

    // The room is not set here: the game places a new player with Room.AddObject and NewRoom.
    public Player(AbstractCreature abstractCreature, World world) =>
        On.Player.Run_ctor(this, abstractCreature, world, (self, a, w) =>
        {
            if (a.slugcat == "Saint")
                self.tongue = new Tongue(self);
        });

    public void Update(bool eu) => On.Player.Run_Update(this, eu, (self, e) => self.UpdateAnimation());

    public void NewRoom(Room newRoom) => On.Player.Run_NewRoom(this, newRoom, (self, r) => self.room = r);

    // A player grabbing a vine climbs the one it touches, and lets go where it touches none.
    public void UpdateAnimation() => On.Player.Run_UpdateAnimation(this, self =>
    {
        if (self.animation != AnimationIndex.VineGrab)
            return;
        ClimbableVinesSystem vines = self.room?.climbableVines;
        ClimbableVinesSystem.VinePosition at = vines?.VineOverlap(self.mainBodyChunk.pos, self.mainBodyChunk.rad);
        if (at != null)
            vines.GetVineObject(at).BeingClimbedOn(self);
        else
            self.animation = AnimationIndex.None;
    });

    public class Tongue
    {
        public enum Mode { Retracted, AttachedToTerrain, AttachedToObject }

        public Player player;
        public Mode mode;
        public float idealRopeLength = 100f, maxRopeLength = 200f;
        public Rope rope;

        public Tongue(Player player)
        {
            this.player = player;
            rope = new Rope(player.mainBodyChunk.pos, player.mainBodyChunk.pos);
        }

        // The tongue sticks to terrain at its ideal length along dir.
        public void Shoot(Vector2 dir) => On.Player.Tongue.Run_Shoot(this, dir, (self, d) =>
        {
            Vector2 from = self.player.mainBodyChunk.pos;
            self.rope = new Rope(from, from + d / d.magnitude * self.idealRopeLength);
            self.mode = Mode.AttachedToTerrain;
        });

        public void Release() => On.Player.Tongue.Run_Release(this, self => self.mode = Mode.Retracted);

        public void increaseRopeLength(float amount) => idealRopeLength = Math.Min(maxRopeLength, idealRopeLength + amount);

        public void decreaseRopeLength(float amount) => idealRopeLength = Math.Max(0f, idealRopeLength - amount);
    }
}

public class Rope
{
    const int Points = 6;
    Vector2[] positions = new Vector2[Points];

    // Points evenly spaced from one end to the other.
    public Rope(Vector2 from, Vector2 to)
    {
        for (int i = 0; i < Points; i++)
            positions[i] = Vector2.Lerp(from, to, i / (float)(Points - 1));
    }

    public int TotalPositions => positions.Length;

    public Vector2 GetPosition(int index) => positions[index];
}

public class Room
{
    public ClimbableVinesSystem climbableVines;
    public List<object> objects = new List<object>();

    public void AddObject(object obj) => objects.Add(obj);

    public void Loaded() => On.Room.Run_Loaded(this, self => Debug.Log("game: room loaded"));
}

public interface IClimbableVine
{
    void BeingClimbedOn(Creature crit);
    bool CurrentlyClimbable();
    float Mass(int index);
    Vector2 Pos(int index);
    void Push(int index, Vector2 movement);
    float Rad(int index);
    int TotalPositions();
}

public class ClimbableVinesSystem
{
    public class VinePosition
    {
        public IClimbableVine vine;
    }

    public List<IClimbableVine> vines = new List<IClimbableVine>();

    // The nearest vine position that the circle touches, or null.
    public VinePosition VineOverlap(Vector2 pos, float rad)
    {
        VinePosition nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (IClimbableVine vine in vines)
            for (int i = 0; i < vine.TotalPositions(); i++)
            {
                float distance = (vine.Pos(i) - pos).magnitude;
                if (distance <= rad + vine.Rad(i) && distance < nearestDistance)
                {
                    nearest = new VinePosition { vine = vine };
                    nearestDistance = distance;
                }
            }
        return nearest;
    }

    public IClimbableVine GetVineObject(VinePosition position) => position.vine;
}
