// Stand-in for the BepInEx mod loader: the plugin attribute and base class that Plugin uses.
// The loader's part, creating the plugin and calling OnEnable, is played by example/ and tests/.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        // Only the loader reads these, and the stand-in has no loader, so they are not kept.
        public BepInPlugin(string GUID, string Name, string Version)
        {
        }
    }

    public abstract class BaseUnityPlugin
    {
    }
}
