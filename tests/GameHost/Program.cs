using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;

namespace GameHost
{
    /// <summary>
    /// Runs one scripted scenario in a game of its own and exits with the count of failed checks.
    /// Usage: GameHost Class.Method [seconds]. The engine library's scenarios run on a bare game
    /// loop (its Engine scenario on an XnEngine), all others on Game1 as Program starts it.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string[] name = args[0].Split('.');
            MethodInfo method = typeof(Program).Assembly.GetType("GameHost." + name[0]).GetMethod(name[1]);
            Func<Script, IEnumerable<int>> scenario = s => (IEnumerable<int>)method.Invoke(null, new object[] { s });
            double limit = args.Length > 1 ? double.Parse(args[1]) : 60;

            Script script;
            using (Game game = name[1] == "Engine" ? new EngineGame() : name[0] == "XnLibScenarios" ? new BareGame() : new FarmFury.Game1())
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
