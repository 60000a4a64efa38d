// Stand-in for the BepInEx mod loader: the plugin attribute and base class that Plugin uses.
// The loader's part, creating the plugin and calling OnEnable, is played by example/ and tests/.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID, Name, Version;

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }
    }

    public abstract class BaseUnityPlugin
    {
    }
}
