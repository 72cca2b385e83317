/*
 * Rewrites the IL of the eight-parameter CombatDirector.Spawn so that, right after it sets
 * minDistance on its local DirectorPlacementRule, the rule's swarms distances are copied from its
 * ordinary min and max distances. Awake installs the hook once and FixSwarms does the rewrite.
 */
using MonoMod.Cil;
using MonoMod.RuntimeDetour;
using RoR2;
using System.Linq;
using System.Reflection;
using Mono.Cecil.Cil;
using BepInEx;

namespace SwarmsFix
{
    [BepInPlugin("lanrania.SwarmsFix", "SwarmsFix", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        IDetour hook;

        void Awake()
        {
            // The type array selects the exact Spawn overload to patch.
            hook = new ILHook(typeof(CombatDirector).GetMethod(nameof(CombatDirector.Spawn), new System.Type[]
            {
                typeof(SpawnCard),
                typeof(EliteDef),
                typeof(UnityEngine.Transform),
                typeof(DirectorCore.MonsterSpawnDistance),
                typeof(bool),
                typeof(float),
                typeof(DirectorPlacementRule.PlacementMode),
                typeof(bool)
            }), FixSwarms);
        }

        void FixSwarms(ILContext il)
        {
            var c = new ILCursor(il);
            // First throws if the method has no DirectorPlacementRule local; the first such local
            // is taken as the rule being built.
            var v = il.Body.Variables.First(a => a.VariableType.Name == "DirectorPlacementRule");

            // MoveType.After puts the cursor past the first minDistance store, so the copied
            // values are already set.
            if (!c.TryGotoNext(MoveType.After,
                                a => a.MatchStfld<DirectorPlacementRule>(nameof(DirectorPlacementRule.minDistance))))
            {
                // On failure Spawn is left unpatched.
                Logger.LogInfo("Failed to find instruction");
                return;
            }

            // Get the local directorPlacementRule variable and put it
            // on the stack three times
            c.Emit(OpCodes.Ldloc, v);
            c.Emit(OpCodes.Dup);
            c.Emit(OpCodes.Dup);

            // Stack contains: [dpr, dpr, dpr]
            // Set the Swarms versions to the default versions

            c.Emit<DirectorPlacementRule>(OpCodes.Ldfld, nameof(DirectorPlacementRule.maxDistance));
            c.Emit<DirectorPlacementRule>(OpCodes.Stfld, nameof(DirectorPlacementRule.maxDistanceSwarms));
            

            // dpr.maxDistanceSwarms = dpr.maxDistance;

            c.Emit(OpCodes.Dup);
            // The earlier dup left one rule reference, and this load and store consume it, leaving
            // the stack as it was.
            c.Emit<DirectorPlacementRule>(OpCodes.Ldfld, nameof(DirectorPlacementRule.minDistance));
            // dpr.minDistanceSwarms = dpr.minDistance;
            c.Emit<DirectorPlacementRule>(OpCodes.Stfld, nameof(DirectorPlacementRule.minDistanceSwarms));
        }
    }
}
