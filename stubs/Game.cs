// Stand-in for the game, its engine and its mod loader, with a Main that wakes the plug-ins.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Transform
    {
    }
}

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
        }
    }

    public class LogSource
    {
        public void LogInfo(object data) => Console.WriteLine(data);
    }

    public class BaseUnityPlugin
    {
        protected LogSource Logger = new LogSource();
    }

    static class Loader
    {
        static void Main()
        {
            foreach (var type in typeof(Loader).Assembly.GetTypes().Where(a => a.IsDefined(typeof(BepInPlugin))))
            {
                // Unlike BepInEx, which adds each plugin to a Unity object so that Unity calls
                // Awake, this stub builds each plugin with Activator and calls its non-public
                // Awake by reflection.
                type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), null);
            }
        }
    }
}

namespace RoR2
{
    public class SpawnCard
    {
    }

    public class EliteDef
    {
    }

    public class DirectorCore
    {
        public enum MonsterSpawnDistance
        {
        }
    }

    public class DirectorPlacementRule
    {
        public enum PlacementMode
        {
        }

        public float minDistance;
        public float maxDistance;
        public float minDistanceSwarms;
        public float maxDistanceSwarms;
    }

    public class CombatDirector
    {
        public bool Spawn(SpawnCard card, EliteDef elite, UnityEngine.Transform target, DirectorCore.MonsterSpawnDistance distance,
            bool a, float b, DirectorPlacementRule.PlacementMode mode, bool c)
        {
            var rule = new DirectorPlacementRule();
            rule.maxDistance = 50f;
            rule.minDistance = 0f;
            return true;
        }
    }
}
