using System;
using System.IO;
using UnityEngine;
using TeltaNix.Example;
using Xunit;

// The engine stand-in and the singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeltaNix.Tests
{
    /// <summary>
    /// Runs the example's scene from empty preferences through the host loop, and keeps what it prints.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        protected readonly StringWriter output = new StringWriter();

        protected SceneTest()
        {
            PlayerPrefs.DeleteAll();
            Console.SetOut(output);
        }

        /// <summary>
        /// Starts the scene anew with the preferences as they are, and waits past the announcement.
        /// </summary>
        protected void Start()
        {
            Host.Reset();
            Scene.Build().SetActive(true);
            Run("wait 5");
        }

        /// <summary>
        /// Runs the commands and answers what the last one printed.
        /// </summary>
        protected static string Run(params string[] commands)
        {
            string answer = string.Empty;
            foreach (string command in commands)
            {
                answer = Host.Execute(command);
            }
            return answer;
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }
}
