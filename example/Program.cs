// The example host (it plays Unity's part for the battle scene): builds the prefabs and the battle scene, runs the
// frame loop, and turns the commands typed on standard input into the player's mouse, keys and clicks. It prints
// the game's log and stamps, and stops when the input ends or the fight is over. Every rule of the game is in src/.
using System;
using System.IO;
using BeastBreaker.Example.Host;

namespace BeastBreaker.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var log = new GameLogWriter(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            Console.SetOut(log);

            HostOptions options;
            try
            {
                options = HostOptions.Parse(args);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(HostOptions.Usage);
                return 2;
            }

            if (options.help)
            {
                Console.WriteLine("Usage: dotnet run --project example -- [options] < commands.txt");
                Console.WriteLine(HostOptions.Usage);
                Console.WriteLine(CommandInterpreter.Usage);
                return 0;
            }

            if (options.scalePreview.Count > 0)
            {
                ScalePreviewStart.Run(options, Console.Out);
                return 0;
            }

            if (options.menu)
            {
                return Run(MenuStart.Open(Console.Out));
            }

            BattleScene.Build(options);
            try
            {
                BattleScene.ChosenBeasts();
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }

            BattleScene.Open();

            return Run(new CommandInterpreter(Console.Out));
        }

        // Reads the typed commands, one a line, until the input ends or the interpreter is finished.
        private static int Run(CommandInterpreter interpreter)
        {
            interpreter.Begin();

            string line;
            while (!interpreter.isFinished && (line = Console.In.ReadLine()) != null)
            {
                if (!interpreter.Execute(line))
                {
                    break;
                }
            }

            if (!interpreter.isFinished)
            {
                Console.WriteLine("  (end of input)");
            }

            Console.Out.Flush();
            return 0;
        }
    }
}
