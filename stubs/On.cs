// Stand-in for the hooks that the mod loader generates from the game (namespace On). A hook added
// with += is called in place of the method and is handed the original as orig; the hook added
// last is outermost.
using System;
using UnityEngine;

namespace On
{
    static class Hooks
    {
        // Wraps each hook, in the order they were added, around the original.
        internal static TOrig Chain<THook, TOrig>(THook hooks, TOrig orig, Func<THook, TOrig, TOrig> wrap)
            where THook : Delegate
        {
            if (hooks != null)
                foreach (THook hook in hooks.GetInvocationList())
                    orig = wrap(hook, orig);
            return orig;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;

        internal static void Run_OnModsInit(global::RainWorld self, orig_OnModsInit orig) =>
            Hooks.Chain(OnModsInit, orig, (h, o) => s => h(o, s))(self);
    }

    public static class Room
    {
        public delegate void orig_Loaded(global::Room self);
        public delegate void hook_Loaded(orig_Loaded orig, global::Room self);
        public static event hook_Loaded Loaded;

        internal static void Run_Loaded(global::Room self, orig_Loaded orig) =>
            Hooks.Chain(Loaded, orig, (h, o) => s => h(o, s))(self);
    }

    public static class Player
    {
        public delegate void orig_ctor(global::Player self, AbstractCreature abstractCreature, World world);
        public delegate void hook_ctor(orig_ctor orig, global::Player self, AbstractCreature abstractCreature, World world);
        public static event hook_ctor ctor;

        public delegate void orig_Update(global::Player self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Player self, bool eu);
        public static event hook_Update Update;

        public delegate void orig_NewRoom(global::Player self, global::Room newRoom);
        public delegate void hook_NewRoom(orig_NewRoom orig, global::Player self, global::Room newRoom);
        public static event hook_NewRoom NewRoom;

        public delegate void orig_UpdateAnimation(global::Player self);
        public delegate void hook_UpdateAnimation(orig_UpdateAnimation orig, global::Player self);
        public static event hook_UpdateAnimation UpdateAnimation;

        internal static void Run_ctor(global::Player self, AbstractCreature abstractCreature, World world, orig_ctor orig) =>
            Hooks.Chain(ctor, orig, (h, o) => (s, a, w) => h(o, s, a, w))(self, abstractCreature, world);

        internal static void Run_Update(global::Player self, bool eu, orig_Update orig) =>
            Hooks.Chain(Update, orig, (h, o) => (s, e) => h(o, s, e))(self, eu);

        internal static void Run_NewRoom(global::Player self, global::Room newRoom, orig_NewRoom orig) =>
            Hooks.Chain(NewRoom, orig, (h, o) => (s, r) => h(o, s, r))(self, newRoom);

        internal static void Run_UpdateAnimation(global::Player self, orig_UpdateAnimation orig) =>
            Hooks.Chain(UpdateAnimation, orig, (h, o) => s => h(o, s))(self);

        public static class Tongue
        {
            public delegate void orig_Shoot(global::Player.Tongue self, Vector2 dir);
            public delegate void hook_Shoot(orig_Shoot orig, global::Player.Tongue self, Vector2 dir);
            public static event hook_Shoot Shoot;

            public delegate void orig_Release(global::Player.Tongue self);
            public delegate void hook_Release(orig_Release orig, global::Player.Tongue self);
            public static event hook_Release Release;

            internal static void Run_Shoot(global::Player.Tongue self, Vector2 dir, orig_Shoot orig) =>
                Hooks.Chain(Shoot, orig, (h, o) => (s, d) => h(o, s, d))(self, dir);

            internal static void Run_Release(global::Player.Tongue self, orig_Release orig) =>
                Hooks.Chain(Release, orig, (h, o) => s => h(o, s))(self);
        }
    }
}
