using System;
using System.Globalization;

namespace Valsara.Host
{
    /// <summary>
    /// <c>Valsara.Host.exe &lt;scene&gt; [--screen WxH] [--data DIR]</c>: builds the scene, runs its first frame, then runs
    /// one command per line of standard input until <c>quit</c> or the end of input. Debug.Log output is printed by
    /// the engine stand-in as it comes.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = null, dataDir = null;
            int width = 1080, height = 1920;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--screen" && i + 1 < args.Length)
                {
                    var wh = args[++i].Split('x', 'X');
                    if (wh.Length != 2 || !int.TryParse(wh[0], NumberStyles.None, CultureInfo.InvariantCulture, out width)
                        || !int.TryParse(wh[1], NumberStyles.None, CultureInfo.InvariantCulture, out height) || width <= 0 || height <= 0)
                        return Usage($"bad screen size '{args[i]}'");
                }
                else if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
                else if (scene == null && !args[i].StartsWith("--")) scene = args[i];
                else return Usage($"unexpected argument '{args[i]}'");
            }
            if (scene == null) return Usage(null);
            if (SceneBuilder.Find(scene) == null) return Usage($"unknown scene '{scene}'");

            HostRunner.Start(scene, width, height, dataDir);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Commands.Execute(line, Console.Out)) return 0;
            }
            Commands.Quit();
            return 0;
        }

        private static int Usage(string error)
        {
            if (error != null) Console.Error.WriteLine("error: " + error);
            Console.Error.WriteLine("usage: Valsara.Host.exe <scene> [--screen WxH] [--data DIR]");
            Console.Error.WriteLine("scenes: " + string.Join(", ", SceneBuilder.Names));
            return 2;
        }
    }
}
