using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using Lodestar1000;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lodestar1000.Tests
{
    /// <summary>
    /// Runs the game as Program does, under Game.Run(), in a process of its own, with the
    /// stand-in pad attached and storage in a folder of the test's own. A script steps once a
    /// frame (from a component's Update) and the game is ended with Exit() when it is done.
    /// </summary>
    public class GameHarness : GameComponent
    {
        public new readonly Game1 Game;
        private readonly IEnumerator<object> script;
        private Exception failure;
        private bool finished;
        public int Frame;

        private GameHarness(Game1 game, Func<GameHarness, IEnumerable<object>> makeScript) : base(game)
        {
            Game = game;
            script = makeScript(this).GetEnumerator();
        }

        /// <summary>
        /// MonoGame runs one game a process, so each script runs in a process of its own, started
        /// from this assembly: the exit code is 0 when the script ended, 3 when the game closed
        /// itself first, 1 when the script failed.
        /// </summary>
        public static int Main(string[] args)
        {
            var method = typeof(Scripts).GetMethod(args[0]);
            using (Game1 game = new Game1())
            {
                VirtualPad.Attach();
                VirtualPad.Hold();
                game.IsFixedTimeStep = false;
                ((GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager))).SynchronizeWithVerticalRetrace = false;
                var harness = new GameHarness(game, h => (IEnumerable<object>)method.Invoke(null, new object[] { h }));
                game.Components.Add(harness);
                game.Run();
                if (harness.failure != null)
                {
                    Console.Error.WriteLine("script failed at frame " + harness.Frame + ": " + harness.failure);
                    return 1;
                }
                return harness.finished ? 0 : 3;
            }
        }

        /// <summary>
        /// A fresh storage folder for the games that a test starts.
        /// </summary>
        public static string NewStorage()
        {
            string root = Path.Combine(Path.GetTempPath(), "lodestar-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            return root;
        }

        /// <summary>
        /// Starts the game with the named script from Scripts and storage under root; returns the
        /// exit code, and fails the test on a script failure.
        /// </summary>
        public static int RunGame(string scriptName, string root)
        {
            var start = new ProcessStartInfo("dotnet", new[] { "exec", typeof(GameHarness).Assembly.Location, scriptName })
            {
                RedirectStandardError = true,
            };
            start.Environment["XDG_DATA_HOME"] = root;
            using (var process = Process.Start(start))
            {
                string errors = process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(300000), scriptName + " timed out");
                Assert.True(process.ExitCode != 1, scriptName + ": " + errors);
                return process.ExitCode;
            }
        }

        public static string Container(string root)
        {
            return Path.Combine(root, "Lodestar 1000");
        }


        /// <summary>
        /// Drawing is the slow part under a software renderer: a script that does not look at
        /// the screen skips it.
        /// </summary>
        public bool Draws;

        public override void Update(GameTime gameTime)
        {
            Frame++;
            if (!Draws)
            {
                Game.SuppressDraw();
            }
            try
            {
                if (!script.MoveNext())
                {
                    finished = true;
                    Game.Exit();
                }
            }
            catch (Exception e)
            {
                failure = e;
                finished = true;
                Game.Exit();
            }
        }

        public T Get<T>(string field)
        {
            return (T)Get(Game, field);
        }

        public T Get<T>(object target, string field)
        {
            return (T)Get(target, field);
        }

        public static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(target);
        }

        public string State
        {
            get { return Get<Game1.GameState>("state").ToString(); }
            set { Game.GetType().GetField("state", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, Enum.Parse<Game1.GameState>(value)); }
        }

        /// <summary>
        /// Waits until the condition holds; fails after the given number of frames.
        /// </summary>
        public IEnumerable<object> Until(Func<bool> condition, string what, int maxFrames = 3000)
        {
            int start = Frame;
            while (!condition())
            {
                if (Frame - start > maxFrames)
                {
                    throw new TimeoutException("waited for " + what + "; state " + State);
                }
                yield return null;
            }
        }

        public IEnumerable<object> UntilState(string state, int maxFrames = 3000)
        {
            return Until(() => State == state, "state " + state, maxFrames);
        }

        public static IEnumerable<object> Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Holds the named buttons for a few frames, then releases them for a few.
        /// </summary>
        public static IEnumerable<object> Press(params string[] names)
        {
            VirtualPad.Hold(names);
            yield return null;
            yield return null;
            yield return null;
            VirtualPad.Hold();
            yield return null;
            yield return null;
            yield return null;
        }

        /// <summary>
        /// The input that answers each of the 16 sequence items, as the stand-in pad names it.
        /// </summary>
        public static readonly string[] Inputs =
        {
            "Y", "B", "A", "X", "RightThumbstickUp", "RightThumbstickRight", "RightThumbstickDown", "RightThumbstickLeft",
            "DPadUp", "DPadRight", "DPadDown", "DPadLeft", "LeftThumbstickUp", "LeftThumbstickRight", "LeftThumbstickDown", "LeftThumbstickLeft",
        };

        public List<int> Sequence { get { return new List<int>(Get<List<int>>("simonsList")); } }

        /// <summary>
        /// Waits for the player's turn and answers the whole sequence correctly.
        /// </summary>
        public IEnumerable<object> PlayRound()
        {
            foreach (var step in UntilState("PlayerTurn", 20000)) yield return step;
            foreach (int item in Sequence)
            {
                foreach (var step in Press(Inputs[item])) yield return step;
            }
        }

        /// <summary>
        /// Waits for the player's turn and gives a wrong first answer.
        /// </summary>
        public IEnumerable<object> AnswerWrong()
        {
            foreach (var step in UntilState("PlayerTurn", 20000)) yield return step;
            foreach (var step in Press(Inputs[(Sequence[0] + 1) % 16])) yield return step;
        }

        /// <summary>
        /// Moves the menu highlight down the given number of places (up when negative).
        /// </summary>
        public static IEnumerable<object> Down(int places)
        {
            for (int i = 0; i < Math.Abs(places); i++)
            {
                foreach (var step in Press(places > 0 ? "DPadDown" : "DPadUp")) yield return step;
            }
        }

        /// <summary>
        /// From the menu's Play to the player's first turn.
        /// </summary>
        public IEnumerable<object> ToPlay()
        {
            foreach (var step in Press("A")) yield return step;
            foreach (var step in UntilState("PlayerTurn", 20000)) yield return step;
        }

        /// <summary>
        /// From the title screen to the main menu, once the robot has come in.
        /// </summary>
        public IEnumerable<object> ToMenu()
        {
            yield return null;
            yield return null;
            foreach (var step in Press("Start")) yield return step;
            foreach (var step in UntilState("MenuScreen")) yield return step;
            foreach (var step in Until(() => Get<int>("counter") > 100, "robot in place")) yield return step;
        }
    }
}
