using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as Host starts it, on a fresh PERSISTENT_DATA_PATH, and driven with Host's commands.
/// </summary>
public sealed class Session
{
	readonly StringWriter output = new StringWriter();

	public Session()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		Engine.Out = output;
		UnityEngine.Random.InitState(1);
		Commands.Start();
	}

	// A new start of the program on the same saved data.
	public void Restart()
	{
		Commands.Start();
	}

	// What the commands printed.
	public string Run(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines)
		{
			Commands.Run(line);
		}
		Assert.Empty(Engine.Errors);
		return output.ToString();
	}
}
