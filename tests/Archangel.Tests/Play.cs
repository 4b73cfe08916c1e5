using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Archangel.Managers;
using UnityEngine;

namespace Archangel.Tests
{
    /// <summary>
    /// Starts the player on the repository's Assets with a fresh save folder, as a user would, and
    /// runs its commands; the game's statics are set back to how a new run finds them.
    /// </summary>
    static class Play
    {
        public static string SaveDir;

        /// <summary>With a change, the game starts on a copy of Assets that the change has edited.</summary>
        public static string Start(OnePF.Purchase owed = null, string saveDir = null, Action change = null)
        {
            MenuGameControl.ShowMenuDirectly = false;
            MenuGameControl.ReturnToMenuAfterPurchase = false;
            MenuGameControl.StartNewGame = true;
            RightsManager.Instance = new RightsManager();
            GameManager.Instance = new GameManager();
            typeof(dikaiomata).GetField("Initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            OnePF.OpenIAB.Owed = owed;
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) dir = Path.GetDirectoryName(dir);
            string assets = Path.Combine(dir, "Assets");
            if (change != null)
            {
                string copy = Directory.CreateTempSubdirectory().FullName;
                foreach (string file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(copy, Path.GetRelativePath(assets, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(file, to);
                }
                Application.dataPath = assets = copy;
                change();
            }
            SaveDir = saveDir ?? Directory.CreateTempSubdirectory().FullName;
            return Capture(() => Player.Start(assets, SaveDir));
        }

        /// <summary>What the commands printed.</summary>
        public static string Run(params string[] commands)
        {
            return Capture(() => { foreach (string c in commands) Player.Run(c); });
        }

        static string Capture(Action act)
        {
            TextWriter was = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { act(); }
            finally { Console.SetOut(was); }
            return output.ToString();
        }

        public static GameObject Find(string name)
        {
            return Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>The line of the look that shows this object or room item.</summary>
        public static string Line(string nameOrKey)
        {
            return Run("look").Split('\n').FirstOrDefault(l => l.Contains(" " + nameOrKey + ":") || l.Contains("key " + nameOrKey + ",") || l.TrimEnd().EndsWith(" " + nameOrKey));
        }
    }
}
