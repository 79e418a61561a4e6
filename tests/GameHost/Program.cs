using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GameHost
{
    /// <summary>
    /// Runs one scripted scenario in a game of its own and exits with the count of failed checks.
    /// Usage: GameHost scenario
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Func<Script, IEnumerable<int>> scenario;
            Func<Game> makeGame = () => new BareGame();
            double limit = 30;
            switch (args[0])
            {
                case "input": scenario = XnLibScenarios.Input; break;
                case "menu": scenario = XnLibScenarios.Menu; break;
                case "keylog": scenario = XnLibScenarios.KeyLog; break;
                case "title": scenario = MenuScenarios.TitleAndCredits; makeGame = () => new FarmFury.Game1(); break;
                default:
                    Console.WriteLine("FAIL: unknown scenario " + args[0]);
                    return 2;
            }

            Script script;
            using (Game game = makeGame())
            {
                script = new Script(game, scenario, limit);
                game.Components.Add(script);
                game.Run();
            }
            Console.WriteLine(script.Finished && script.Failures == 0 ? "PASSED" : "FAILED");
            return script.Failures;
        }
    }
}
