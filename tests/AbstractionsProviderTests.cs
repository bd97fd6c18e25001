/*
 * Checks that AbstractionsProvider's default Activator and CommandLine do real work, and that
 * assigned fakes replace them until Reset. xUnit makes a new instance for each test and calls
 * Dispose afterwards, so Reset restores the defaults even after a test that swaps members or
 * fails.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace Telravio.Common.Abstractions.Tests
{
    public class AbstractionsProviderTests : IDisposable
    {
        public void Dispose() => AbstractionsProvider.Reset();

        [Fact]
        public void ActivatorCreatesInstance()
        {
            Assert.IsType<StringBuilder>(AbstractionsProvider.Activator.CreateInstance(typeof(StringBuilder)));
        }

        [Fact]
        public void RunReturnsCommandOutput()
        {
            Assert.Equal("one\ntwo\n", AbstractionsProvider.CommandLine.Run("/c echo one; echo two"));
            // A command with no output gives an empty string, not null.
            Assert.Equal(string.Empty, AbstractionsProvider.CommandLine.Run("/c true"));
        }

        [Fact]
        public void RunAsBlocksUntilCommandEnds()
        {
            var file = Path.GetTempFileName();
            // GetTempFileName creates the file, so it is deleted first. The later read then
            // succeeds only if the command wrote it.
            File.Delete(file);

            // The sleep delays the write by one second, so reading right away passes only if RunAs
            // waited for the command to finish.
            AbstractionsProvider.CommandLine.RunAs($"/c sleep 1; echo done > {file}");

            Assert.Equal("done\n", File.ReadAllText(file));
            File.Delete(file);
        }

        [Fact]
        public void SwappedMembersTakeEffectUntilReset()
        {
            var activator = new FakeActivator();
            var commandLine = new FakeCommandLine();
            AbstractionsProvider.Activator = activator;
            AbstractionsProvider.CommandLine = commandLine;

            // FakeActivator returns itself, so Same proves the swapped member served the call.
            Assert.Same(activator, AbstractionsProvider.Activator.CreateInstance(typeof(StringBuilder)));
            Assert.Equal("fake /c x", AbstractionsProvider.CommandLine.Run("/c x"));

            AbstractionsProvider.Reset();

            Assert.IsType<StringBuilder>(AbstractionsProvider.Activator.CreateInstance(typeof(StringBuilder)));
            Assert.Equal("real\n", AbstractionsProvider.CommandLine.Run("/c echo real"));
        }

        private class FakeActivator : IActivator
        {
            public object CreateInstance(Type type) => this;
        }

        private class FakeCommandLine : ICommandLine
        {
            public string Run(string cmd) => "fake " + cmd;
            public void RunAs(string cmd) { }
        }
    }
}
