// Stand-in for the IL hooking library: it edits the IL with Mono.Cecil, then prints it.
using System;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;

namespace MonoMod.Cil
{
    public enum MoveType
    {
        After
    }

    public class ILContext
    {
        public delegate void Manipulator(ILContext il);

        public MethodBody Body;
    }

    public class ILCursor(ILContext il)
    {
        int index;

        public bool TryGotoNext(MoveType moveType, Func<Instruction, bool> predicate)
        {
            var match = il.Body.Instructions.Skip(index).FirstOrDefault(predicate);
            if (match != null)
            {
                index = il.Body.Instructions.IndexOf(match) + 1;
            }
            return match != null;
        }

        public void Emit(OpCode opCode) => Insert(Instruction.Create(opCode));

        public void Emit(OpCode opCode, VariableDefinition variable) => Insert(Instruction.Create(opCode, variable));

        public void Emit<T>(OpCode opCode, string name) =>
            Insert(Instruction.Create(opCode, il.Body.Method.Module.ImportReference(typeof(T).GetField(name))));

        void Insert(Instruction instruction) => il.Body.Instructions.Insert(index++, instruction);
    }

    public static class ILPatternMatchingExt
    {
        public static bool MatchStfld<T>(this Instruction instruction, string name) =>
            instruction.OpCode == OpCodes.Stfld && instruction.Operand is FieldReference field
            && field.Name == name && field.DeclaringType.FullName == typeof(T).FullName;
    }
}

namespace MonoMod.RuntimeDetour
{
    public interface IDetour
    {
    }

    public class ILHook : IDetour
    {
        /// <summary>
        /// Unlike MonoMod, whose ILHook applies the edit to the loaded method by default, this stub
        /// edits a copy read from the assembly file, so the process keeps running the unedited
        /// code.
        /// </summary>
        public ILHook(System.Reflection.MethodBase method, ILContext.Manipulator manipulator)
        {
            var module = ModuleDefinition.ReadModule(method.Module.FullyQualifiedName);
            var definition = (MethodDefinition)module.LookupToken(method.MetadataToken);
            manipulator(new ILContext { Body = definition.Body });

            // Nothing here can swap running code; writing the module lays out the printed offsets.
            module.Write(System.IO.Stream.Null);
            Console.WriteLine(definition.DeclaringType.Name + "." + definition.Name);
            Console.WriteLine(string.Join("\n", definition.Body.Instructions));
        }
    }
}
