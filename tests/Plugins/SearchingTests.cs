using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Searching;
using Xunit;

namespace Dranefen.Tests
{
    public class TestTextParameters : PluginParameters
    {
        public string Text;
    }

    // A searching plugin of the tests' own: a file matches when its text has the given text.
    public class TestTextSearch : SearchingPluginBase
    {
        public int Delay;

        public TestTextSearch() : base(new SearchingConfiguration()) { }
        public override string Title { get { return "Test text search"; } }
        public override string Description { get { return "Finds text"; } }
        public override string Author { get { return "Tests"; } }
        public override Version Version { get { return new Version(1, 0); } }
        public override DateTime ReleaseDate { get { return new DateTime(2020, 1, 2); } }
        public override string WebSite { get { return null; } }
        public override PluginParameters DefaultParameters { get { return null; } }
        public override PluginSettingsEditor CreateSettingsDialog() { return null; }
        public override bool Browsable { get { return true; } }
        public override string Type { get { return "Test"; } }
        public override string Category { get { return "Text"; } }
        public override SearchCost Cost { get { return SearchCost.Low; } }

        public override bool AnalyzeFile(ExaminedFile file, SearchParameters searchParams, PluginParameters providerParams)
        {
            Thread.Sleep(Delay);
            return searchParams.StringsMatch(File.ReadAllText(file.Filename.FullName), ((TestTextParameters)providerParams).Text);
        }
    }

    public class SearchingTests
    {
        [Fact]
        public void EqualsModeFollowsTheComparisonAskedFor()
        {
            Assert.True(new SearchParameters(StringComparison.OrdinalIgnoreCase, TextCompareModes.Equals, true).StringsMatch("Black Cat", "black cat"));
            Assert.False(new SearchParameters(StringComparison.Ordinal, TextCompareModes.Equals, true).StringsMatch("Black Cat", "black cat"));
        }

        [Fact]
        public void FindsMatchingFilesOnSeveralThreadsAndCancels()
        {
            string folder = Path.Combine(Path.GetTempPath(), "search-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            for (int i = 0; i < 6; i++)
                File.WriteAllText(Path.Combine(folder, "a" + i + ".txt"), i % 2 == 0 ? "a black cat" : "a dog");
            File.WriteAllText(Path.Combine(folder, "other.log"), "cat");
            try
            {
                SearchLauncher launcher = new SearchLauncher(folder, "*.txt", false);
                launcher.TotalThreads = 3;
                ConcurrentBag<string> found = new ConcurrentBag<string>();
                int analyzed = 0, cancelled = 0;
                ManualResetEvent completed = new ManualResetEvent(false);
                launcher.FoundMatch += (sender, e) => found.Add(e.CurrentFile.Filename.Name);
                launcher.FileAnalyzed += delegate { Interlocked.Increment(ref analyzed); };
                launcher.SearchCompleted += delegate { completed.Set(); };
                SearchParameters search = new SearchParameters(StringComparison.Ordinal, TextCompareModes.Contains, true);

                launcher.BeginSearch(new ProviderInstance(new TestTextSearch(), new TestTextParameters { Text = "cat" }), search);

                Assert.True(completed.WaitOne(10000));
                Assert.Equal(new[] { "a0.txt", "a2.txt", "a4.txt" }, found.OrderBy(n => n));
                Assert.Equal(6, analyzed);

                launcher.BeginSearch(new ProviderInstance(new TestTextSearch { Delay = 30000 }, new TestTextParameters { Text = "cat" }), search);
                launcher.SearchCancelled += delegate { cancelled++; };
                Thread.Sleep(200);
                launcher.CancelSearch(true);

                Assert.Equal(1, cancelled);
                Assert.False(launcher.Running);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
