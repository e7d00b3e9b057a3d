using System;
using System.IO;

/// <summary>
/// dotnet run --project host [script]: runs the game and reads commands, one a line, from the
/// script file or from stdin.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		var host = new GameHost(Console.WriteLine);
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null && host.Run(line))
		{
		}
	}
}
