/*
 * Wraps a resource-loading callback in an OnModsInit hook that runs the game's own init first,
 * then the callback at most once.
 */
using System;
using UnityEngine;

static class Extras
{
    static bool _initialized;


    public static On.RainWorld.hook_OnModsInit WrapInit(Action<RainWorld> loadResources)
    {
        return new On.RainWorld.hook_OnModsInit((orig, self) =>
        {
            orig(self);

            try
            {
                if (!_initialized)
                {
                    // Set before the call, so a throwing callback is logged and never retried.
                    _initialized = true;
                    loadResources(self);
                }
            }
            catch (Exception ex) { Debug.LogException(ex); }
        });
    }
}
