/*
 * Runs the ToolboxManager entry point in-process against the stub environment and checks both what
 * it prints and the toolbox.txt it leaves behind. The constructor points DTE_TYPE at the stub's
 * type name and moves into a fresh random temp folder, so toolbox.txt is absent unless a test
 * writes it through Toolbox. Run captures the program's console output by swapping Console.Out for
 * a StringWriter around the call.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Xunit;

namespace ToolboxManager71.Tests
{
    public class Gauge : Component { }

    public class ToolboxManagerTests
    {
        public ToolboxManagerTests()
        {
            Environment.SetEnvironmentVariable("DTE_TYPE", "VisualStudio.DTE, VisualStudio");
            // xUnit creates a new instance for each test, so each test gets its own empty current
            // folder and cannot see another test's toolbox.txt.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
        }

        static string[] Toolbox
        {
            get { return File.ReadAllLines("toolbox.txt"); }
            set { File.WriteAllLines("toolbox.txt", value); }
        }

        static string Run(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // The args array is passed as the only element of the invoke arguments, so Main
            // receives it as its single string[] parameter.
            Assembly.Load("ToolboxManager").EntryPoint.Invoke(null, new object[] { args });
            Console.SetOut(console);
            return output.ToString();
        }

        [Fact]
        public void CreatesAMissingTabThenFindsIt()
        {
            Toolbox = new[] { "Other\tPointer" };
            Assert.Equal("Creating tab...\n", Run("-T:Tab"));
            Assert.Equal("Found tab...\n", Run("-t:Tab"));
            Assert.Equal(new[] { "Other\tPointer", "Tab\tPointer" }, Toolbox);
        }

        [Fact]
        public void DeletesAFoundTabIgnoringRemoveAndAdd()
        {
            Toolbox = new[] { "Tab\tPointer\tGauge", "Other\tPointer" };
            // Once -d deletes the tab, the -r and -a options add no output and leave the file
            // unchanged.
            Assert.Equal("Found tab...\nDeleting tab...\n", Run("-t:Tab", "-d", "-r:Gauge", "-a:" + typeof(Gauge).Assembly.Location));
            Assert.Equal(new[] { "Other\tPointer" }, Toolbox);
        }

        [Fact]
        public void AddsTheComponentsOfAnAssembly()
        {
            string assembly = typeof(Gauge).Assembly.Location;
            Assert.Contains("Adding " + assembly + "...", Run("-t:Tab", "-a:" + assembly));
            Assert.Equal(new[] { "Tab\tPointer\tGauge" }, Toolbox);
            // Missing.dll does not exist, so the stub's Assembly.LoadFrom throws; the program must
            // still print an error, and the next line checks that it quit the environment anyway.
            Assert.Contains("Error. ", Run("-t:Tab", "-a:Missing.dll"));
            Assert.False(VisualStudio.DTE.Running);
        }

        [Fact]
        public void RemovesEveryItemOfEachName()
        {
            Toolbox = new[] { "Tab\tGauge\tPointer\tGauge\tDial" };
            // Both Gauge entries are deleted, and so is Dial, while Pointer stays.
            Assert.Contains("Found: Gauge. Deleting...", Run("-t:Tab", "-r:Gauge", "-R:Dial"));
            Assert.Equal(new[] { "Tab\tPointer" }, Toolbox);
        }

        [Theory]
        [InlineData("x")]
        [InlineData("-t")]
        [InlineData("-a")]
        [InlineData("-r")]
        public void ReportsABadArgumentBeforeTheEnvironmentStarts(string argument)
        {
            // Each argument is either unknown or lacks its value, so the error must be the first
            // thing printed, and the missing file shows that no toolbox was saved.
            Assert.StartsWith("Error. ", Run("-t:Tab", argument));
            Assert.False(File.Exists("toolbox.txt"));
        }
    }
}
