using System;
using System.IO;
using Dranefen.General;
using Xunit;

namespace Dranefen.Tests
{
    public class ConfigurationTests
    {
        private sealed class TestConfiguration : Configuration
        {
            public TestConfiguration(string name, bool encrypt) : base(name, true, false, encrypt) { }
            public override void LoadDefaults() { Parameters.SetDefaultParameter("Color", "Red"); }
            public Parameters Values { get { return Parameters; } }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SavesLoadsAndUndoes(bool encrypt)
        {
            string name = "Test" + Guid.NewGuid().ToString("N");
            string file = Path.Combine(Configuration.RootConfigurationPath, name + ".xml");
            try
            {
                TestConfiguration config = new TestConfiguration(name, encrypt);
                config.Values.SetParameter("Size", new string[] { "640", "480" });
                Assert.True(config.SaveConfiguration());
                Assert.Equal(!encrypt, File.ReadAllText(file).Contains("480"));

                TestConfiguration loaded = new TestConfiguration(name, encrypt);
                Assert.Equal(new string[] { "640", "480" }, loaded.Values.GetParameterValues("Size"));
                Assert.Equal("Red", loaded.Values.GetParameter("Color"));

                loaded.Values.SetParameter("Size", "800");
                loaded.UndoChanges();
                Assert.Equal("480", loaded.Values.GetParameterValues("Size")[1]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
