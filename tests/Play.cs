using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does and plays commands through it.</summary>
public abstract class Play
{
	protected Play()
	{
		Program.Start();
	}

	/// <summary>Runs the commands as the example reads them and returns what was printed.</summary>
	protected static string Do(params string[] lines)
	{
		var was = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			foreach (var line in lines) Program.Run(line);
		}
		finally
		{
			Console.SetOut(was);
		}
		return log.ToString();
	}
}
