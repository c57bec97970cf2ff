/*
 * Launches the game, then plays commands read from standard input.
 */
using System;

public static class Program
{
	public static void Main()
	{
		Game.Launch();
		Game.Run(Console.In, Console.Out);
	}
}
