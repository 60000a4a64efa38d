/*
 * Lets other players climb a player's tongue by presenting it as a climbable vine. DummyVine maps
 * vine indices first onto the owner's body and then onto the tongue rope. It lengthens the rope
 * while players hold on and shortens it again as they let go. SaintToungePatch keeps one DummyVine
 * per player that has a tongue, in a weak table. It creates the vine at construction, registers it
 * in the room's vine system when the player enters a room, updates it every frame and stops the
 * owner grabbing its own vine.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Saint_ClimbaleTounge
{
    /// <summary>
    /// Indices 0 through SaintClimbAbleCount lie along the owner's body, and higher indices read
    /// the tongue rope shifted by that count; with a count of 3, index 5 reads rope position 2.
    /// </summary>
    public class DummyVine : IClimbableVine
    {
        public Player.Tongue saintTongue;
        public Player Saint;
        /// <summary>
        /// Number of vine indices after index 0 that are spent on the owner's body before the rope
        /// begins.
        /// </summary>
        int SaintClimbAbleCount = 3;
        /// <summary>
        /// Players currently climbing; each one added has raised maxRopeLength by 8, and Update
        /// takes that back when it removes them.
        /// </summary>
        List<Player> playerOnTongue = new List<Player>();

        public DummyVine(Player.Tongue t,Player p)
        {
            saintTongue = t;
            Saint = p;
        }

        /// <summary>
        /// Releases every listed player whose animation is no longer VineGrab, undoing the length
        /// added in BeingClimbedOn and restoring collision layer 1.
        /// </summary>
        public void Update()
        {
            if (playerOnTongue.Count > 0)
            {
                // Walks backwards so removing an entry does not skip the next one.
                for (int i = playerOnTongue.Count - 1; i >= 0; i--)
                {
                    if ( playerOnTongue[i].animation != Player.AnimationIndex.VineGrab)
                    {
                        Player leaving = playerOnTongue[i];
                        playerOnTongue.Remove(leaving);
                        leaving.ChangeCollisionLayer(1);
                        saintTongue.maxRopeLength -= 8f;
                        saintTongue.decreaseRopeLength(15f);
                    }
                }
            }

        }

        /// <summary>
        /// Only players other than the owner count, so the owner never lengthens its own rope.
        /// </summary>
        public void BeingClimbedOn(Creature crit)
        {
            if ((crit is Player) && crit != Saint )
            {
                // Only the first contact lengthens the rope; repeated calls for a listed player
                // just keep it on collision layer 0.
                if (!playerOnTongue.Contains(crit))
                {
                    saintTongue.maxRopeLength += 8f;
                    saintTongue.increaseRopeLength(15f);
                    playerOnTongue.Add(crit as Player);
                }
                crit.ChangeCollisionLayer (0);
            }
        }

        // Return true if saint's toung is attached to somewhere,meaning player can climb
        public bool CurrentlyClimbable()
        {
            return saintTongue.mode == Player.Tongue.Mode.AttachedToObject || saintTongue.mode == Player.Tongue.Mode.AttachedToTerrain;
        }

        //this return the vine's mass;
        public float Mass(int index)
        {
            return 0.4f;
        }

        public Vector2 Pos(int index)
        {

            // Positions exist only while the tongue is attached to an object or to terrain.
            if (saintTongue.mode == Player.Tongue.Mode.AttachedToObject || saintTongue.mode == Player.Tongue.Mode.AttachedToTerrain)
            {
                if (index <= SaintClimbAbleCount)
                {
                    // Body segment: interpolates from chunk 1's predicted position (pos + vel)
                    // toward chunk 0's; with a count of 3, index 2 gives t = 2/3 and index 3 gives
                    // t = 1, chunk 0's prediction.
                    return Vector2.Lerp(Saint.bodyChunks[1].pos + Saint.bodyChunks[1].vel, Saint.bodyChunks[0].pos + Saint.bodyChunks[0].vel, index == 0 ? 0 : index / (float)SaintClimbAbleCount);
                }
                else
                    return saintTongue.rope.GetPosition(index - SaintClimbAbleCount);
            }

            // A far-off point is returned while the tongue holds nothing.
            return new Vector2(-10000, -10000);
        }

        //use the Vine to Push a creature
        public void Push(int index, Vector2 movement)
        {
            // A climber's push moves the owner's main chunk by half the movement, whatever the
            // index.
            Saint.mainBodyChunk.vel += movement / 2;
        }

        //radius of vine
        public float Rad(int index)
        {
            float radius = 5;
            // Body segments are widened by the owner's main chunk radius, matching Pos's split at
            // the same index.
            if(index <= SaintClimbAbleCount)
            {
                return Saint.mainBodyChunk.rad + radius;
            }

            return radius;
        }

        //amount of vine
        public int TotalPositions()
        {
            // Adds the body segments to the rope's own count so climbers can address both.
            return saintTongue.rope.TotalPositions + SaintClimbAbleCount;
        }


    }

    public static class SaintToungePatch
    {
        /// <summary>
        /// Keyed weakly, so an entry does not keep a discarded player alive.
        /// </summary>
        public static ConditionalWeakTable<Player, DummyVine> SaintToungeTable = new ConditionalWeakTable<Player, DummyVine>();

        public static void Tongue_Release_Patch(Player.Tongue self)
        {
            
        }
        public static void Player_Update_Patch(Player self, bool eu)
        {
            DummyVine PlayerDummyVine;
            if (SaintToungeTable.TryGetValue(self, out PlayerDummyVine))
            {
                PlayerDummyVine.Update();
            }

        }

        /// <summary>
        /// Runs before the original UpdateAnimation. It looks for a vine near the main chunk and
        /// then near chunk 1, with a 3-unit margin, and drops the grab by resetting the animation
        /// when that vine is the player's own.
        /// </summary>
        public static void Player_UpdateAnimation_Patch(Player self)
        {
            if (self.room != null && self.room.climbableVines != null && self.animation == Player.AnimationIndex.VineGrab)
            {
                ClimbableVinesSystem.VinePosition vinePosition = self.room.climbableVines.VineOverlap(self.mainBodyChunk.pos, self.mainBodyChunk.rad + 3f);
                if (vinePosition == null)
                {
                    vinePosition = self.room.climbableVines.VineOverlap(self.bodyChunks[1].pos, self.mainBodyChunk.rad + 3f);
                }
                if (vinePosition != null)
                {
                    IClimbableVine vine = self.room.climbableVines.GetVineObject(vinePosition);

                    DummyVine SaintDummy;
                    if (vine is DummyVine && SaintToungeTable.TryGetValue(self,out SaintDummy) && vine == SaintDummy) 
                    {
                        Debug.Log("REJECT  MY VINE");
                        self.animation = Player.AnimationIndex.None;
                    }

                }
            }

        }

        /// <summary>
        /// Only players with a tongue get a vine, and the entry must exist before AddVine, which
        /// looks it up.
        /// </summary>
        public static void Player_ctor_Patch(Player self, AbstractCreature abstractCreature, World world)
        {
            if (self.tongue != null)
            {
                // The guard keeps ConditionalWeakTable.Add from throwing on a key that is already
                // present.
                if(!SaintToungeTable.TryGetValue(self, out _))
                SaintToungeTable.Add(self, new DummyVine(self.tongue ,self));
                AddVine(self.room, self);
            }
        }

        public static void Tongue_Shoot_Patch(Player.Tongue self , Vector2 dir)
        {

        }

        public static void Player_NewRoom_Patch(Player self, Room newRoom)
        {
            AddVine(newRoom,self );
        }

        /// <summary>
        /// Gives every loaded room a vine system registered as a room object, so AddVine has
        /// somewhere to put the vine.
        /// </summary>
        public static void Room_Loaded(Room self)
        {
            if (self.climbableVines == null)
            {
                self.climbableVines = new ClimbableVinesSystem();
                self.AddObject(self.climbableVines);
            }
            Debug.Log("Vine loaded");
        }

        public static void AddVine(Room r , Player p)
        {
            DummyVine vineInstance;
            // A player being constructed has no room yet; NewRoom registers its vine once it is
            // placed.
            if (r != null && SaintToungeTable.TryGetValue(p, out vineInstance))
            {
                if (r.climbableVines == null)
                {
                    r.climbableVines = new ClimbableVinesSystem();
                    r.AddObject(r.climbableVines);
                    Debug.Log("new room has no Vine:Added in by player");
                }
                // Re-entering a room or a repeated call does not list the same vine twice.
                if (!r.climbableVines.vines.Contains(vineInstance))
                    r.climbableVines.vines.Add(vineInstance);
                Debug.Log("There are"+r.climbableVines.vines.Count+" vines");
            }
        }

        /// <summary>
        /// Removes the player's vine from the room's list if it is present; players without a table
        /// entry are ignored.
        /// </summary>
        public static void RemoveVine(Room r, Player p)
        {
            DummyVine vineInstance;
            if (SaintToungeTable.TryGetValue(p, out vineInstance))
            {
                // A player placed for the first time leaves no room, and a room that never had a
                // vine system holds nothing to remove.
                if (r == null || r.climbableVines == null )
                {
                    return;
                }
                if (r.climbableVines.vines.Contains(vineInstance))
                    r.climbableVines.vines.Remove(vineInstance);
            }
        }

    }
}
