/*
 * Drives the game for the tests. Start wipes saved prefs and static flags and boots the program,
 * and Run sends text commands and returns everything they print. Level, Get, Text and Shown open
 * levels and look up scene objects by name through Commands.Find. Because all of this state is
 * shared, the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using Common;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the game afresh through the example and plays it with its commands.</summary>
    static class Game
    {
        public static void Start()
        {
            PlayerPrefs.DeleteAll();
            LevelParams.Destroy();
            MainMenuManager.LoadLevelSelectPanel = false;
            OwlState.UpgradeOwlOnLoad = false;
            Program.Start();
            Host.Step();
        }

        /// <summary>Runs commands; returns what they and the game printed.</summary>
        public static string Run(params string[] commands)
        {
            var before = Console.Out;
            var output = new StringWriter();
            // Console output is captured so tests can search for lines such as "sound:
            // bomb-explosion"; the finally restores it even when a command throws.
            Console.SetOut(output);
            try
            {
                foreach (var command in commands)
                    output.Write(Commands.Run(command));
            }
            finally
            {
                Console.SetOut(before);
            }
            // Any "error:" in the output fails the test, with the full output as the message.
            Assert.False(output.ToString().Contains("error:"), output.ToString());
            return output.ToString();
        }

        /// <summary>Opens level id as the level buttons do.</summary>
        public static void Level(int id)
        {
            PlayerPrefManager.LoadLevelById(id);
            // The load finishes during this wait: ProgressTests sees UpgradeOwlOnLoad set before
            // it and cleared after it.
            Run("wait 0.1");
        }

        public static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

        public static T Get<T>(string name) { return Commands.Find(name).GetComponent<T>(); }
        public static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }
        public static bool Shown(string name)
        {
            // A name that Commands.Find rejects with ArgumentException counts as not shown, the
            // same as a null result.
            try { return Commands.Find(name) != null; }
            catch (System.ArgumentException) { return false; }
        }
    }
}
