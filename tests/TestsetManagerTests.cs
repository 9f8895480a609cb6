/*
 * Exercises the testset commands end to end over a temporary repository of named subfolders,
 * usually saved first through "sta". Runs share state only through files: the saved repository
 * file under the config folder and the Default marker inside a testset folder. The tests check
 * exit codes, console output, Results.txt and the folders left on disk.
 */
using System.IO;
using Xunit;

namespace TestsMgr.Tests
{
    /// <summary>
    /// The commands on a repository folder of testsets, through the program as a user runs it.
    /// </summary>
    public class TestsetManagerTests
    {
        [Fact]
        public void RepositoryFolderIsSavedForLaterRuns()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess())
            {
                // Without the environment variable or a saved file, RepositoryDirectory is null
                // and GetTestsets throws "env has not been set"; this run is expected to exit with
                // 1.
                var unset = testMgr.Run("gta");
                var set = testMgr.Run("sta", testMgr.Repository);
                // The variable is removed for each child, so this run finds the path only through
                // the file that SetRepositoryDirectory wrote under XDG_CONFIG_HOME.
                var later = testMgr.Run("gta");

                Assert.Equal(1, unset.ExitCode);
                Assert.Contains("BREWMP_TESTSETS_ALL env has not been set", unset.Output);
                Assert.Equal(0, set.ExitCode);
                Assert.Equal(0, later.ExitCode);
                // The output must equal the path exactly, with no trailing newline.
                Assert.Equal(testMgr.Repository, later.Output);
            }
        }

        [Fact]
        public void TestsetsAreListedSortedOnTheConsoleAndJoinedInFileMode()
        {
            // The folders are created in the order beta, Gamma, alpha.
            using (TestMgrProcess testMgr = new TestMgrProcess("beta", "Gamma", "alpha").WithRepository())
            {
                var console = testMgr.Run("gt");
                // The extra unnamed argument "x" selects file output, which sends the result to
                // Results.txt instead of the console.
                var file = testMgr.Run("gt", "x");

                Assert.Equal(0, console.ExitCode);
                // GetTestsets sorts with StringComparer.Ordinal, so "Gamma" ('G' is 0x47) comes
                // before "alpha" ('a' is 0x61).
                Assert.Equal(new[] { "Gamma", "alpha", "beta" }, console.Output.TrimEnd().Split('\n'));
                Assert.Equal(0, file.ExitCode);
                // In file mode the names are joined with commas into a single output value.
                Assert.Contains("Output:\"Gamma,alpha,beta\"", testMgr.ResultsText);
                Assert.Contains("Error code:0", testMgr.ResultsText);
            }
        }

        [Fact]
        public void SetDefaultByNameOrFolderThenGetDefault()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess("alpha", "beta").WithRepository())
            {
                Assert.Equal(0, testMgr.Run("sd", "beta").ExitCode);
                Assert.Equal("beta", testMgr.Run("gd").Output.Trim());

                // The trailing separator makes the name lookup fail. GetTestset then falls back to
                // GetFullPath plus TrimEndingDirectorySeparator, which gives
                // ".../repository/alpha", equal to that testset's DirectoryPath.
                string folder = Path.Combine(testMgr.Repository, "alpha") + Path.DirectorySeparatorChar;
                Assert.Equal(0, testMgr.Run("sd", folder).ExitCode);
                // The "-o" flag sends the result to Results.txt instead of the console.
                Assert.Equal(0, testMgr.Run("gd", "-o").ExitCode);
                Assert.Contains("Output:\"alpha\"", testMgr.ResultsText);
                Assert.Contains("Error code:0", testMgr.ResultsText);
            }
        }

        [Fact]
        public void SetDefaultWithoutArgumentPicksTheFirstThenKeepsIt()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess("beta", "alpha").WithRepository())
            {
                // No folder holds a Default marker yet, so no default is found and the run exits
                // with 255.
                var none = testMgr.Run("gd");
                // Without an argument, sd picks the first testset in ordinal order, which is
                // "alpha" even though "beta" was created first.
                var picked = testMgr.Run("sd");
                testMgr.Run("sd", "beta");
                // Once a default exists, sd without an argument keeps it and exits 0.
                var kept = testMgr.Run("sd");

                Assert.Equal(255, none.ExitCode);
                Assert.Contains("Failed to find default testset.", none.Output);
                Assert.Contains("Successfully changed default to \"alpha\"", picked.Output);
                Assert.Equal(0, kept.ExitCode);
                Assert.Contains("already configured to \"beta\"", kept.Output);
                Assert.Equal("beta", testMgr.Run("gd").Output.Trim());
            }
        }

        [Fact]
        public void SetDefaultFailsForAnUnknownNameOrAnEmptyRepository()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess().WithRepository())
            {
                // With an empty repository there is nothing to pick; then a name that matches no
                // folder fails even after alpha exists.
                var empty = testMgr.Run("sd");
                Directory.CreateDirectory(Path.Combine(testMgr.Repository, "alpha"));
                var unknown = testMgr.Run("sd", "nope");

                Assert.Equal(255, empty.ExitCode);
                Assert.Contains("There are no available testset", empty.Output);
                Assert.Equal(255, unknown.ExitCode);
                Assert.Contains("Unable to find testset \"nope\"", unknown.Output);
            }
        }

        [Fact]
        public void SetCurrentMakesTheTestsetCurrent()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess("alpha", "beta").WithRepository())
            {
                // Before any testset is made current, gcu exits with 1.
                var noneYet = testMgr.Run("gcu");
                var set = testMgr.Run("sc", "beta");

                Assert.Equal(1, noneYet.ExitCode);
                Assert.Contains("Did not find a current testset.", noneYet.Output);
                Assert.Equal(0, set.ExitCode);
                // MakeCurrent raises progress messages, but this run without -Verbose expects
                // nothing on the console.
                Assert.Equal("", set.Output);
                Assert.Equal("beta", testMgr.Run("gcu").Output.Trim());
                // ic prints "True" or "False" for the named testset.
                Assert.Equal("True", testMgr.Run("ic", "beta").Output.Trim());
                Assert.Equal("False", testMgr.Run("ic", "alpha").Output.Trim());
            }
        }

        [Fact]
        public void SetCurrentReportsProgressAndFailsForAnUnknownId()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess("alpha").WithRepository())
            {
                // Both "-Verbose" and "-v" are expected to select verbose output, which shows the
                // messages MakeCurrent raises through MessageAvailable.
                var verbose = testMgr.Run("sc", "alpha", "-Verbose");
                var unknown = testMgr.Run("sc", "nope", "-v");
                var isCurrent = testMgr.Run("ic", "nope");

                Assert.Equal(0, verbose.ExitCode);
                Assert.Contains("Looking for testset \"alpha\"", verbose.Output);
                Assert.Contains("Testset \"alpha\" is now current.", verbose.Output);
                // The run exits with 1 rather than the engine's 255, so the failure is reported
                // without reaching the engine's catch.
                Assert.Equal(1, unknown.ExitCode);
                Assert.Contains("Unable to find testset \"nope\"", unknown.Output);
                Assert.Equal(1, isCurrent.ExitCode);
                Assert.Contains("Did not find testset with ID nope", isCurrent.Output);
            }
        }

        [Fact]
        public void RemoveTestsetDeletesOnlyAKnownConfirmedTestset()
        {
            using (TestMgrProcess testMgr = new TestMgrProcess("alpha", "beta").WithRepository())
            {
                // An unknown testset is rejected before any confirmation prompt.
                var unknown = testMgr.Run("rt", "nope");
                // Standard input "n" declines the [Y/N] prompt, so beta survives.
                var declined = testMgr.RunWithInput("n\n", "rt", "beta");
                Assert.True(testMgr.HasTestset("beta"));
                // With "-s" no prompt is answered, and only beta is deleted.
                var silent = testMgr.Run("rt", "beta", "-s");

                Assert.Equal(255, unknown.ExitCode);
                Assert.Contains("Testset \"nope\" does not exist.", unknown.Output);
                Assert.DoesNotContain("[Y/N]", unknown.Output);
                Assert.Contains("Operation cancelled.", declined.Output);
                Assert.Equal(0, silent.ExitCode);
                Assert.False(testMgr.HasTestset("beta"));
                Assert.True(testMgr.HasTestset("alpha"));
            }
        }
    }
}
