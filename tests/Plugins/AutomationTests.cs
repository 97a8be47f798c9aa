using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using Dranefen.General;
using Dranefen.PluginServices;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Automation;
using Xunit;

namespace Dranefen.Tests
{
    // An automation plugin of the tests' own; AutomationTests builds a plugin assembly with a
    // subclass of it and the rules and variables it declares.
    public class TestAutomationPlugin : AutomationPluginBase
    {
        public TestAutomationPlugin() : base(new PluginConfiguration("TestAutomation")) { }
        public override string Title { get { return "Test automation"; } }
        public override string Description { get { return "File rules"; } }
        public override string Author { get { return "Tests"; } }
        public override Version Version { get { return new Version(1, 0); } }
        public override DateTime ReleaseDate { get { return new DateTime(2020, 1, 2); } }
        public override string WebSite { get { return null; } }
        public override IAutomationPlayer AutomationPlayer { get; set; }
        public override ExecutionResult ExecuteSingleFileRule(AutomationStream affectedStream, IReadableRule rule) { return ExecutionResult.Success; }
        public override string TranslateSingleFileVariable(AutomationStream affectedStream, IReadableVariable variable) { return affectedStream.File.Name; }
        public override void InitializeAutomationSession() { }
        public override void FinalizeAutomationSession() { }
        public override void InitalizeFileSession() { }
        public override void FinilizeFileSession() { }
    }

    public class AutomationTests
    {
        private const string Rules =
            "<rules><rule type='Action' key='Rename' name='Rename file' group='Files'><description>Renames</description>" +
            "<property name='Pattern' defaultValue='{0}' type='string' invertedOutput='false' platform='TextBoxWithVariables'><description>New name</description></property>" +
            "<property name='Quality' defaultValue='90' type='int' invertedOutput='false' platform='RangedInteger' min='1' max='100'/>" +
            "<property name='Strength' defaultValue='1' type='double' invertedOutput='false' platform='RangedDouble' min='0.5' max='2.5'/></rule>" +
            "<rule type='Condition' key='IsLarge' name='Is large' group='Files'><description>Checks the size</description>" +
            "<property name='Unit' defaultValue='KB' type='string' invertedOutput='false' platform='MultiValue'><range>KB</range><range>MB</range></property></rule></rules>";

        private const string Variables =
            "<variables><variable key='File' name='Name' type='Text'><description>The file name</description>" +
            "<parameter key='Length' type='int' platform='RangedInteger' min='0' max='255'><description>Characters kept</description></parameter></variable>" +
            "<variable key='File' name='Date' type='Date'><parameter key='Format' type='string' platform='MultiValue'><range>yyyy</range><range>MM</range></parameter></variable></variables>";

        [Fact]
        public void LoadsEachDeclaredRuleAndVariableWithItsOwnPropertiesAndRoundTripsAVariable()
        {
            string folder = Path.Combine(Path.GetTempPath(), "automation-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                WritePluginAssembly(folder);
                PluginsManager.LoadPlugins(folder);
                // The embedded bounds are read alike where a comma separates decimals.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                AvailableRule[] rules;
                try { rules = PluginsManager.AutomationPlugins.AllRules.Cast<AvailableRule>().ToArray(); }
                finally { Thread.CurrentThread.CurrentCulture = culture; }

                Assert.Equal(new[] { "Rename", "IsLarge" }, rules.Select(r => r.Method));
                Assert.Equal(new[] { "Pattern", "Quality", "Strength" }, rules[0].AvailableProperties.Cast<AvailableRuleProperty>().Select(p => p.Name));
                Assert.Equal(100d, ((AvailableRangedRuleProperty)rules[0].AvailableProperties[1]).UpperBound);
                Assert.Equal(2.5, ((AvailableRangedRuleProperty)rules[0].AvailableProperties[2]).UpperBound);
                Assert.Equal(new object[] { "KB", "MB" }, ((AvailableMultiValueRuleProperty)rules[1].AvailableProperties[0]).Values.ToArray());
                Assert.Equal(RuleType.Condition, rules[1].Type);

                AvailableVariables variables = PluginsManager.AutomationPlugins.AllVariables;
                Assert.Equal(2, variables.Count);
                AvailableVariable name = variables[string.Format("$[{0};File;Name;Text]", rules[0].SourcePluginGUID)];
                Assert.Equal(new object[] { "Length" }, name.Parameters.Keys.Cast<object>().ToArray());

                Variable variable = new Variable(name);
                variable.Parameters["Length"] = new ParameterValue("8");
                Variable loaded = Variable.FromXmlString(variable.ToXmlString());
                Assert.Equal(variable.GetVariableHeader(), loaded.GetVariableHeader());
                Assert.Equal("8", loaded.Parameters["Length"].Value);
            }
            finally
            {
                PluginsManager.LoadPlugins();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AVariableKeepsItsParametersThroughBinarySerialization()
        {
            Variable variable = new Variable(Guid.NewGuid(), "File", "Name", "Text");
            variable.Parameters["Length"] = new ParameterValue("8");

            Variable loaded = Base64Encoding.FromBase64<Variable>(Base64Encoding.ToBase64(variable));

            Assert.Equal("8", loaded.Parameters["Length"].Value);
        }

        // The plugin assembly: a subclass of TestAutomationPlugin with its rules and variables
        // embedded under the names the controller looks for.
        private static void WritePluginAssembly(string folder)
        {
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("TestAutomationPlugins"), AssemblyBuilderAccess.Save, folder);
            ModuleBuilder module = assembly.DefineDynamicModule("TestAutomationPlugins", "TestAutomationPlugins.dll");
            module.DefineManifestResource("TestAutomationPlugins.FilePlugin.rules.xml", new MemoryStream(Encoding.UTF8.GetBytes(Rules)), ResourceAttributes.Public);
            module.DefineManifestResource("TestAutomationPlugins.FilePlugin.vars.xml", new MemoryStream(Encoding.UTF8.GetBytes(Variables)), ResourceAttributes.Public);
            TypeBuilder type = module.DefineType("TestAutomationPlugins.FilePlugin", TypeAttributes.Public | TypeAttributes.Class, typeof(TestAutomationPlugin));
            type.DefineDefaultConstructor(MethodAttributes.Public);
            type.CreateType();
            assembly.Save("TestAutomationPlugins.dll");
        }
    }
}
