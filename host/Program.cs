// The Unity player's part: starts the engine, registers the scenes and prefabs, loads INITSCENE,
// then reads typed commands, one a line, until standard input ends or `quit`.
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Engine.Init();
			Scenes.RegisterAll();
			Application.LoadLevel("INITSCENE");
			Engine.Run(0.5f);
			string line;
			while (!Engine.Quitting && (line = Console.ReadLine()) != null)
				if (!Commands.Execute(line)) break;
			if (Engine.Quitting) Console.WriteLine("the game quit");
			return 0;
		}
	}
}
