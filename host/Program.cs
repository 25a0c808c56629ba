using System;

namespace Host
{
	// The start: plays Unity's part (scene, frame loop, input) and reads one command a line.
	public static class Program
	{
		public static void Main(string[] args)
		{
			Shell shell = new Shell(Console.Out);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				if (!shell.Execute(line))
				{
					break;
				}
			}
		}
	}
}
