/*
 * Registers On hooks in OnEnable that forward game events to SaintToungePatch. Most of these hooks
 * run the original method first and the patch after it. UpdateAnimation runs the patch first, and
 * NewRoom wraps the original between removing the vine from the old room and adding it to the new
 * one.
 */
using BepInEx;
using UnityEngine;

namespace SlugTemplate;


[BepInPlugin(MOD_ID, "Climbable_Saint_Tounge", "0.1.0")]
public class Plugin : BaseUnityPlugin
{
    private const string MOD_ID = "Climbable_Saint_Tounge";

    public void OnEnable()
    {
        //Load any resources, such as sprites or sounds
        On.RainWorld.OnModsInit += Extras.WrapInit(LoadResources);

        On.Room.Loaded += Room_Loaded;

        On.Player.Update += Player_Update;

        On.Player.ctor += Player_ctor;

        On.Player.NewRoom += Player_NewRoom;

        On.Player.Tongue.Shoot += Tongue_Shoot;

        On.Player.Tongue.Release += Tongue_Release;

        On.Player.UpdateAnimation += Player_UpdateAnimation;
    }

    /// <summary>
    /// The release and shoot patches are empty, so these hooks only pass through to the originals.
    /// </summary>
    private void Tongue_Release(On.Player.Tongue.orig_Release orig, Player.Tongue self)
    {
        orig(self);
        Saint_ClimbaleTounge.SaintToungePatch.Tongue_Release_Patch(self);
    }

    private void Tongue_Shoot(On.Player.Tongue.orig_Shoot orig, Player.Tongue self, Vector2 dir)
    {
        orig(self, dir);
        Saint_ClimbaleTounge.SaintToungePatch.Tongue_Shoot_Patch(self, dir);
    }

    private void Player_UpdateAnimation(On.Player.orig_UpdateAnimation orig, Player self)
    {
        // Runs first so a cancelled self-grab is already reset to None when the original animation
        // logic runs.
        Saint_ClimbaleTounge.SaintToungePatch.Player_UpdateAnimation_Patch(self);
        orig(self);
    }

    private void Player_Update(On.Player.orig_Update orig, Player self, bool eu)
    {
        orig(self, eu);

        // Runs after the original update, so the vine sees this frame's animation state.
        Saint_ClimbaleTounge.SaintToungePatch.Player_Update_Patch(self, eu);
    }

    private void Player_NewRoom(On.Player.orig_NewRoom orig, Player self, Room newRoom)
    {
        // The vine leaves the room being left while self.room still names it.
        Saint_ClimbaleTounge.SaintToungePatch.RemoveVine(self.room, self);
        // After this call the player's room is the new one, so the vine is added there.
        orig(self, newRoom);
        Saint_ClimbaleTounge.SaintToungePatch.Player_NewRoom_Patch(self, newRoom);
    }

    private void Room_Loaded(On.Room.orig_Loaded orig, Room self)
    {
        orig(self);
        Saint_ClimbaleTounge.SaintToungePatch.Room_Loaded(self);

    }

    private void Player_ctor(On.Player.orig_ctor orig, Player self, AbstractCreature abstractCreature, World world)
    {
        // Runs after the original constructor, so the tongue check sees the finished player.
        orig(self, abstractCreature, world);
        Saint_ClimbaleTounge.SaintToungePatch.Player_ctor_Patch(self, abstractCreature, world);
    }

    /// <summary>
    /// Empty, so the once-only init hook does nothing beyond the game's own init.
    /// </summary>
    private void LoadResources(RainWorld rainWorld)
    {
    }


}
