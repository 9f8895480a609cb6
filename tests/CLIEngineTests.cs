/*
 * Checks the engine end to end by starting the built program through TestMgrProcess and asserting
 * on its exit code and standard output. Each process gets its own temporary config and repository
 * folders, which the using block deletes afterwards.
 */
using Xunit;

namespace TestsMgr.Tests
{
    /// <summary>
    /// The engine as Program builds it: help, command lookup, flags, errors and the privilege check.
    /// </summary>
    public class CLIEngineTests
    {
        [Fact]
        public void CommandListNamesEveryCommandWithItsAlias()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess())
            {
                // With no arguments the engine prints the command list and returns 0.
                var result = testMgr.Run();

                Assert.Equal(0, result.ExitCode);
                // These patterns rely on the padded columns, which leave whitespace between each
                // name and its alias.
                Assert.Matches(@"GetTestsetsAllDirectory\s+gta\s", result.Output);
                Assert.Matches(@"SetTestsetsAllDirectory\s+sta\s", result.Output);
                Assert.Matches(@"GetTestsets\s+gt\s", result.Output);
                Assert.Matches(@"GetCurrent\s+gcu\s", result.Output);
                Assert.Matches(@"IsCurrent\s+ic\s", result.Output);
                Assert.Matches(@"SetCurrent\s+sc\s", result.Output);
                Assert.Matches(@"RemoveTestset\s+rt\s", result.Output);
                // RemoveAll is checked by name alone.
                Assert.Contains("RemoveAll", result.Output);
                Assert.Matches(@"GetDefault\s+gd\s", result.Output);
                Assert.Matches(@"SetDefault\s+sd\s", result.Output);
            }
        }

        [Fact]
        public void HelpForOneCommandShowsUsageFlagsAndNotes()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess())
            {
                // "sd" is resolved as an alias, so this shows the SetDefault help.
                var result = testMgr.Run("help", "sd");

                Assert.Equal(0, result.ExitCode);
                Assert.Contains("SetDefault [Test Kit Name|Directory]", result.Output);
                // Only parameters with a non-empty name are printed in the help.
                Assert.Contains("Test Kit Directory: The directory name", result.Output);
                Assert.Contains("-OutputToFile (-o):", result.Output);
                Assert.Contains("the first test kit found will become the new default", result.Output);
            }
        }

        [Fact]
        public void UnknownCommandSaysSoAndFails()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess())
            {
                var run = testMgr.Run("NoSuchCommand");
                // Both an unknown command and help for an unknown command go through
                // WriteUnknownCommand, which returns -1.
                var help = testMgr.Run("help", "NoSuchCommand");

                Assert.NotEqual(0, run.ExitCode);
                Assert.Contains("Unknown command \"NoSuchCommand\"", run.Output);
                Assert.NotEqual(0, help.ExitCode);
                Assert.Contains("Unknown command \"NoSuchCommand\"", help.Output);
            }
        }

        [Fact]
        public void ParameterErrorPrintsTheMessageAndTheUsage()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess())
            {
                // The expected message and usage line are what the engine prints after catching a
                // CLIParameterException.
                var result = testMgr.Run("RemoveTestset");

                // The engine's -1 is seen by this parent process as 255.
                Assert.Equal(255, result.ExitCode);
                Assert.Contains("A testset must be specified.", result.Output);
                Assert.Contains("RemoveTestset Testset [-Silent]", result.Output);
            }
        }

        [Fact]
        public void LongFlagReachesTheCommandAsItsAlias()
        {
            // WithRepository first saves the repository through "sta", because Start removes
            // BREWMP_TESTSETS_ALL from every child's environment.
            using (TestMgrProcess testMgr = new TestMgrProcess("alpha", "beta").WithRepository())
            {
                // "removeall" matches RemoveAll regardless of case, and GetFlagAlias turns
                // "Silent" into its declared alias; the test expects no [Y/N] prompt as a result.
                var result = testMgr.Run("removeall", "-Silent");

                Assert.Equal(0, result.ExitCode);
                Assert.DoesNotContain("[Y/N]", result.Output);
                Assert.False(testMgr.HasTestset("alpha"));
                Assert.False(testMgr.HasTestset("beta"));
                // The testset folders are gone, but the repository folder itself remains.
                Assert.True(System.IO.Directory.Exists(testMgr.Repository));
            }
        }

        [Fact]
        public void AdministratorCommandIsRefusedToAnUnprivilegedProcess()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess("alpha"))
            {
                // When the tests run as root, RunUnprivileged runs the program as the user nobody.
                // "sd" needs Administrator and "gt" does not; "gt" may still fail without a saved
                // repository, so only the absence of the privilege message is checked.
                var refused = testMgr.RunUnprivileged("sd", "alpha");
                var allowed = testMgr.RunUnprivileged("gt");

                Assert.NotEqual(0, refused.ExitCode);
                Assert.Contains("must be run as an administrator", refused.Output);
                Assert.DoesNotContain("must be run as an administrator", allowed.Output);
            }
        }
    }
}
