// Starts the game: each typed line is run as frames, a click, a slide or a hover, and the line that
// follows shows what the screen would; the end of input ends the game.
using System;
using System.Globalization;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var game = new Game();
game.Start();
Console.WriteLine(game.Status());
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(game.Run(line));
}
