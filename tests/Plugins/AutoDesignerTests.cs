using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Dranefen.Plugins.AutoDesigner;
using Dranefen.PluginServices.AutoDesigner;
using Dranefen.PluginsInterface.AutoDesigner;
using Xunit;

namespace Dranefen.Tests
{
    // An item of the tests' own, as a template's caller hands it in: fills a rectangle.
    public sealed class TestFillItem : Item
    {
        private readonly Color color;
        private readonly Rectangle area;

        public TestFillItem(Color color, Rectangle area)
        {
            this.color = color;
            this.area = area;
        }

        public override ItemConfigurationEditor CreateConfigurationEditor() { return null; }

        public override TargetSurface Draw(Page ownerPage, ItemConfiguration config, TemplateGlobalParameters templateParams, ProcessParameters processParams)
        {
            Bitmap surface = new Bitmap(area.Width, area.Height);
            using (Graphics g = Graphics.FromImage(surface))
                g.Clear(color);
            return new TargetSurface(surface, area.Location);
        }
    }

    // A layer configuration of the tests' own, as a plugin assembly defines one.
    public sealed class TestColorConfiguration : ItemConfiguration
    {
        public string Color;

        public override ItemConfiguration Clone() { return new TestColorConfiguration { Color = Color }; }
    }

    // A saved design that holds a user state with a member after it.
    public class TestSavedState
    {
        public TemplateUserState State;
        public string Name;
    }

    // Saved output parameters with a member after them.
    public class TestSavedParameters
    {
        public UserParameters Output;
        public string Name;
    }

    public class AutoDesignerTests
    {
        private const string Template =
            "<AutodesignerTemplate><plugin name='TestTemplate' guid='9a1c2e3f-4b5d-4c6e-8f70-112233445566'/>" +
            "<GeneralInformation><Title>Test template</Title><Version>1.0</Version>" +
            "<ReleaseDate><Year>2020</Year><Month>1</Month><Day>2</Day></ReleaseDate></GeneralInformation>" +
            "<PageTypes><PageType Id='Cover'><Title>Cover</Title><Layers>" +
            "<Layer><GeneralInformation Id='Back'/><Item Type='Red'/></Layer>" +
            "<Layer><GeneralInformation Id='Box'/><Item Type='Blue'/></Layer>" +
            "</Layers></PageType></PageTypes>" +
            "<DefaultPages><Page>Cover</Page><Page>Cover</Page></DefaultPages>" +
            "<GlobalParameters><Size>60, 40</Size><PrintSettings><UseAdjustments>False</UseAdjustments>" +
            "<DpiSettings><DpiX>150</DpiX><DpiY>150</DpiY></DpiSettings></PrintSettings></GlobalParameters>" +
            "</AutodesignerTemplate>";

        [Fact]
        public void RendersTheTemplatePagesWithTheItemsHandedIn()
        {
            string folder = Path.Combine(Path.GetTempPath(), "templates-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // A page with no layers is rendered blank, and the run still finishes.
            File.WriteAllText(Path.Combine(folder, "test.xml"), Template
                .Replace("</PageTypes>", "<PageType Id='Blank'><Title>Blank</Title><Layers/></PageType></PageTypes>")
                .Replace("</DefaultPages>", "<Page>Blank</Page></DefaultPages>"));
            try
            {
                AutoDesignerPluginControllers controllers = new AutoDesignerPluginControllers();
                controllers.LoadXmlBasedPluginsFromPath(folder);
                XmlBasedTemplate template = (XmlBasedTemplate)((AutoDesignerPluginController)controllers[new Guid("9a1c2e3f-4b5d-4c6e-8f70-112233445566")]).Instance;
                template.ItemRequest += (sender, e) => e.Item = e.Key == "Red"
                    ? new TestFillItem(Color.Red, new Rectangle(0, 0, 60, 40))
                    : new TestFillItem(Color.Blue, new Rectangle(10, 10, 20, 10));
                PagesContainer pages = new PagesContainer();
                template.FillDefaultPages(pages, null);

                AutoDesignerProcessor processor = new AutoDesignerProcessor();
                Dictionary<Page, Bitmap> drawings = null;
                ManualResetEvent finished = new ManualResetEvent(false);
                processor.ProcessFinished += (sender, e) => { drawings = e.Result; finished.Set(); };
                processor.ProcessAll(template, pages, null);

                Assert.True(finished.WaitOne(10000));
                Assert.Equal(3, drawings.Count);
                Assert.Equal(0, drawings[pages[2]].GetPixel(5, 5).A);
                foreach (Bitmap page in new[] { drawings[pages[0]], drawings[pages[1]] })
                {
                    Assert.Equal(new Size(60, 40), page.Size);
                    Assert.Equal(150f, page.HorizontalResolution);
                    Assert.Equal(Color.Red.ToArgb(), page.GetPixel(5, 5).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(15, 15).ToArgb());
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ASavedUserStateReadsBackItsPluginConfigurationsAndTheMembersAfterIt()
        {
            TemplateUserState state = new TemplateUserState(new Guid("9a1c2e3f-4b5d-4c6e-8f70-112233445566"), null);
            state.itemConfigurations.Add("Box", new TestColorConfiguration { Color = "Blue" });

            TestSavedState loaded = RoundTrip(new TestSavedState { State = state, Name = "Cover" });
            TestSavedState empty = RoundTrip(new TestSavedState { State = new TemplateUserState(), Name = "Blank" });

            Assert.Equal("Blue", ((TestColorConfiguration)loaded.State.itemConfigurations["Box"]).Color);
            Assert.Equal("Cover", loaded.Name);
            Assert.Empty(empty.State.itemConfigurations);
            Assert.Equal("Blank", empty.Name);
        }

        [Fact]
        public void SavedUserParametersReadBackWithTheMembersAfterThem()
        {
            TestSavedParameters loaded = RoundTrip(new TestSavedParameters { Output = new UserParameters(new Size(800, 600), InterpolationMode.HighQualityBicubic), Name = "Web" });

            Assert.Equal(new Size(800, 600), loaded.Output.TargetSize);
            Assert.Equal(InterpolationMode.HighQualityBicubic, loaded.Output.Interpolation);
            Assert.Equal("Web", loaded.Name);
        }

        [Fact]
        public void FractionalStretchAndDpiOfATemplateAreReadAlikeInEveryCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                XmlBasedTemplate template = new XmlBasedTemplate(XmlBasedTemplate.GetXmlDocumentFromString(Template
                    .Replace("<DpiX>150</DpiX>", "<DpiX>72.5</DpiX>")
                    .Replace("</GlobalParameters>", "<HorizontalStretch>1.5</HorizontalStretch><VerticalStretch>0.5</VerticalStretch></GlobalParameters>")), new AutoDesignerConfiguration("TestTemplate"), null);

                Assert.Equal(1.5, template.TemplateGlobalParameters.WebSurfaceSizeRatio);
                Assert.Equal(0.5, template.TemplateGlobalParameters.PrinterSurfaceSizeRatio);
                Assert.Equal(72.5f, template.TemplateGlobalParameters.PrintSetting.Dpi.HorizontalResolution);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private static T RoundTrip<T>(T value)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, value);
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }
    }
}
