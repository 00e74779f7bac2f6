// The example's start: does what Unity does for the game (see ExampleGame) and reads one command a line
// from standard input until "quit" or the end of input.
using System;

namespace AirFighter.Example
{
    public static class Program
    {
        public static void Main()
        {
            ExampleGame game = new ExampleGame(Console.Out);
            game.Start();
            string line;
            while ((line = Console.ReadLine()) != null && game.Execute(line))
            {
            }
        }
    }
}
