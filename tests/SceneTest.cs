using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in scene is static: the tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	// What the scripts print.
	protected readonly StringWriter Output = new StringWriter();

	protected SceneTest()
	{
		Host.Clear();
		Console.SetOut(Output);
	}

	// A script that throws during a frame fails the test that drove it.
	public void Dispose()
	{
		Console.SetOut(console);
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	protected static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		return Example.Make(name, parent, x, y, z);
	}

	protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component { return Example.Add(go, set); }

	protected static GameObject Find(string name) { return GameObject.Find(name); }
}
