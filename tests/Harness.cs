// Test helper: a fresh run of the game as the example host plays it.
using System;
using System.IO;
using System.Reflection;
using InControl;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	/// <summary>The engine's log since the last Fresh; a script's exception (an ERROR line) fails the test there.</summary>
	public static readonly StringWriter Log = new FailOnError();

	sealed class FailOnError : StringWriter
	{
		public override void WriteLine(string value)
		{
			base.WriteLine(value);
			if (value.StartsWith("ERROR:"))
				throw new Xunit.Sdk.XunitException(value);
		}
	}

	/// <summary>
	/// Puts every static of the game back to its first value (as a new start of the program would),
	/// sets the host up with its own settings file, runs before (for a test to set Global as an
	/// earlier scene would have left it), and loads the scene.
	/// </summary>
	public static string Fresh(int scene = 0, string prefs = null, Action before = null)
	{
		foreach (Type t in typeof(Global).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters)
				continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null)
				Rerun(t.TypeInitializer);
		}
		Engine.Out = Log;
		Log.GetStringBuilder().Clear();
		prefs = prefs ?? Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid() + ".prefs");
		Host.Setup(prefs);
		UnityEngine.Random.InitState(1);
		if (before != null)
			before();
		Host.Load(scene);
		return prefs;
	}

	/// <summary>
	/// Runs a static initializer again (reflection's TypeInitializer.Invoke does nothing once the
	/// type has been initialized).
	/// </summary>
	static void Rerun(ConstructorInfo cctor)
	{
		System.Reflection.Emit.DynamicMethod dm = new System.Reflection.Emit.DynamicMethod("rerun", null, Type.EmptyTypes, cctor.Module, true);
		System.Reflection.Emit.ILGenerator il = dm.GetILGenerator();
		il.Emit(System.Reflection.Emit.OpCodes.Call, cctor);
		il.Emit(System.Reflection.Emit.OpCodes.Ret);
		dm.Invoke(null, null);
	}

	public static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>A private field of a script, read the way the game keeps it.</summary>
	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}
}
