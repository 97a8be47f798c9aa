using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Resources;
using System.Reflection;

using Dranefen.General;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.AutoDesigner;

namespace Dranefen.Plugins.AutoDesigner
{
	public class XmlBasedTemplate : CommonAutoDesignerPlugin
	{
#region Fields
		private Dictionary<string, XmlNode> _pageTemplates = new Dictionary<string, XmlNode>();
		private PageTypesCollection _pageTypes = new PageTypesCollection();
		private List<string> _defaultPageTypes = new List<string>();
		
		public event EventHandler<ItemRequestEventArgs> ItemRequest;
		public event EventHandler<ItemConfigRequestEventArgs> ItemConfigurationRequest;
		
		private string _sourceFile;
		private string _additionalsFolder;
		private string _fullAdditionalsFolder;
		
		private ResourceManager _resMan;
		
		private XmlDocument _xmlDocument;
		
		private TemplateGlobalParameters _outputParameters;
		private string _title;
		private string _description;
		private string _author;
		private Version _versionNumber;
		private DateTime _releaseDate;
		private string _webSite;
		private string _type;
		private string _category;
		private Bitmap _previewImage;
#endregion
		
#region Constructors
		/// <summary>
		/// Creates a new xml-based templat
		/// </summary>
		/// <param name="sourceFile">Path to the xml-file that contains the template information</param>
		/// <param name="configFileName">Path to the file where the global parameters should be saved to/loaded from</param>
		public XmlBasedTemplate(string sourceFile, string configFileName)
			: base(new AutoDesignerConfiguration(configFileName))
		{
			LoadTemplate(sourceFile);
		}
		
		public XmlBasedTemplate(XmlDocument xmlDoc, AutoDesignerConfiguration configuration, ResourceManager resourceMan)
			: base(configuration)
		{
			_resMan = resourceMan;
			LoadTemplate(xmlDoc);
		}

		/// <summary>
		/// For a template compiled into a plugin assembly; Initialise loads it.
		/// </summary>
		protected XmlBasedTemplate()
			: base(new AutoDesignerConfiguration("XmlBasedTemplate"))
		{
		}

		/// <summary>
		/// Loads the template of a plugin assembly: the XML is its manifest resource named after the
		/// template type with ".xml" added, "Resource" images come from the resources named after
		/// the type, and the additionals folder is found beside the assembly.
		/// </summary>
		/// <param name="assemblyPath">Path to the assembly that holds the template type</param>
		public void Initialise(string assemblyPath)
		{
			Assembly assembly = Assembly.LoadFrom(assemblyPath);
			string baseName = GetType().FullName;
			XmlDocument xmlDoc = new XmlDocument();
			using (Stream stream = assembly.GetManifestResourceStream(baseName + ".xml"))
			{
				xmlDoc.Load(stream);
			}
			_sourceFile = assemblyPath;
			_resMan = new ResourceManager(baseName, assembly);
			LoadTemplate(xmlDoc);
		}
#endregion
		
#region Event handling
		private void OnItemRequest(object sender, ItemRequestEventArgs e)
		{
			if (ItemRequest != null)
				ItemRequest(sender, e);
		}
		
		private void OnItemConfigurationRequest(object sender, ItemConfigRequestEventArgs e)
		{
			if (ItemConfigurationRequest != null)
				ItemConfigurationRequest(sender, e);
		}
#endregion
		
#region Settings dialog
		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return null;
		}
#endregion
		
#region Data initialization routines
		/// <summary>
		/// Loads the template from the specified file. The file must contain a valiod xml document
		/// </summary>
		/// <param name="xmlFile">Path to an xml file</param>
		private void LoadTemplate(string xmlFile)
		{
			_sourceFile = xmlFile;
			
			// load the template
			_xmlDocument = new XmlDocument();
			_xmlDocument.Load(xmlFile);

			LoadTemplate();
		}

		/// <summary>
		/// Loads the template form the specified XmlDocumentm whice contains a valid template.
		/// </summary>
		/// <param name="xmlDoc">Xml document that contains the template data in valid form.</param>
		private void LoadTemplate(XmlDocument xmlDoc)
		{
			_xmlDocument = xmlDoc;

			LoadTemplate();
		}

		/// <summary>
		/// Actual parsing operations proceed here.
		/// </summary>
		private void LoadTemplate()
		{
			// is object properly initialized??
			if (_xmlDocument == null)
				return;

			XmlNode autodesignerTemplate = _xmlDocument.SelectSingleNode("AutodesignerTemplate");
			
			if (autodesignerTemplate == null)
				return;

			// Parse the GeneralInformation section:
			XmlNode generalInformation = autodesignerTemplate.SelectSingleNode("GeneralInformation");

			if (generalInformation != null)
				LoadGeneralInformation(generalInformation);

			// Parse the PageTypes section:
			XmlNode pageTypesNode = autodesignerTemplate.SelectSingleNode("PageTypes");

			if (pageTypesNode != null)
				LoadPageTypesSection(pageTypesNode);

			// Parse the DefaultPages section:
			XmlNode defaultPagesNode = autodesignerTemplate.SelectSingleNode("DefaultPages");

			if (defaultPagesNode != null)
				LoadDefaultPagesSection(defaultPagesNode);

			// Parse the GlobalParameters section:
			XmlNode globalParametersNode = autodesignerTemplate.SelectSingleNode("GlobalParameters");

			if (globalParametersNode != null)
				LoadGlobalParameters(globalParametersNode);
		}

		/// <summary>
		/// Loads data contained in the 'GeneralInformation' tag.
		/// </summary>
		/// <param name="node"></param>
		private void LoadGeneralInformation(XmlNode node)
		{
			_title = GetStringValue(node, "Title");
			_description = GetStringValue(node, "Description");
			_author = GetStringValue(node, "Author");
			// Version is required: a missing element passes null to the Version constructor, which
			// throws.
			_versionNumber = new Version(GetStringValue(node, "Version"));
			_releaseDate = GetDateTimeValue(node);
			_webSite = GetStringValue(node, "WebSite");
			
			// custom templates:
			_additionalsFolder = GetStringValue(node, "AdditionalsFolder");
			
			_type = GetStringValue(node, "Type");
			_category = GetStringValue(node, "Category");

			// The folder is resolved against the template file's directory only when loaded from a
			// file; a template built from an XmlDocument keeps FullAdditionalsFolder null, so
			// "File" images are then taken as given.
			if (!string.IsNullOrEmpty(_sourceFile))
				if (!string.IsNullOrEmpty(_additionalsFolder))
					_fullAdditionalsFolder = Path.Combine(Path.GetDirectoryName(_sourceFile), _additionalsFolder);
			
			// Runs last in this section so the additionals folder is already resolved when the
			// preview path is built.
			_previewImage = LoadPreviewImage(node);
		}

		/// <summary>
		/// Loads data about all defined page types.
		/// </summary>
		/// <param name="node"></param>
		private void LoadPageTypesSection(XmlNode node)
		{
			XmlNode pageTypeNode;
			XmlNodeList nodesList = node.SelectNodes("PageType");

			if (nodesList != null)
			{
				string id, title, description;
				foreach (XmlNode pageType in nodesList)
				{
					pageTypeNode = pageType;
					id = GetAttributeValue(pageTypeNode, "Id");
					title = GetStringValue(pageTypeNode, "Title");
					description = GetStringValue(pageTypeNode, "Description");

					// Dictionary.Add throws on a duplicate Id, so every PageType Id in the
					// template must be unique; the same Id later looks up both the XML node and
					// the PageType.
					_pageTemplates.Add(id, pageTypeNode);
					_pageTypes.AddType(new PageType(id, title, description));
				}
			}
		}

		/// <summary>
		/// Loads data about what pages should be generated by default.
		/// </summary>
		/// <param name="node"></param>
		private void LoadDefaultPagesSection(XmlNode node)
		{
			XmlNodeList pageNodes = node.SelectNodes("Page");

			if (pageNodes != null)
			{
				XmlNode pageNode;
				foreach (XmlNode node1 in pageNodes)
				{
					pageNode = node1;
					_defaultPageTypes.Add(pageNode.InnerText);
				}
			}
		}



		/// <summary>
		/// Parses the 'GlobalParameters' tag and adjusts the template's OutputParameters 
		/// property to match it.
		/// </summary>
		/// <param name="node"></param>
		private void LoadGlobalParameters(XmlNode node)
		{
			bool useAdjustments = false;
			// Defaults apply when PrintSettings or its sub-elements are absent: 300 by 300 dpi and
			// a Letter page of 850 by 1100.
			float dpiX = 300, dpiY = 300;
			
			string paperKind = "Letter";
			int width = 850, height = 1100;
			
			Size size = new Size(1024, 768);
			double hStretch = 1, vStretch = 1;
			
			// configure print settings node:
			XmlNode node1 = node.SelectSingleNode("PrintSettings");
			if (node1 != null)
			{
				// should we use custom settings?
				useAdjustments = bool.Parse(GetStringValue(node1, "UseAdjustments"));
				
				// get dpi data:
				XmlNode node2 = node1.SelectSingleNode("DpiSettings");
				if (node2 != null)
				{
					dpiX = float.Parse(GetStringValue(node2, "DpiX"), CultureInfo.InvariantCulture);
					dpiY = float.Parse(GetStringValue(node2, "DpiY"), CultureInfo.InvariantCulture);
				}
				
				// get paper size data:
				XmlNode node3 = node1.SelectSingleNode("DefaultPaperSize");
				if (node3 != null)
				{
					paperKind = GetAttributeValue(node3, "Kind");
					
					width = int.Parse(GetStringValue(node3, "Width"));
					height = int.Parse(GetStringValue(node3, "Height"));
				}
				
			}
			// get size data
			size = Conversions.ParseSize(GetStringValue(node, "Size"));
			
			// get stretching
			double.TryParse(GetStringValue(node, "HorizontalStretch"), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out hStretch);
			if (hStretch == 0)
				hStretch = 1;
			
			double.TryParse(GetStringValue(node, "VerticalStretch"), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out vStretch);
			if (vStretch == 0)
				vStretch = 1;
			
			// Set the properties:
			_outputParameters = new TemplateGlobalParameters
			(
				size,
				new PrintSettings(
					useAdjustments,
					new DpiSettings(dpiX, dpiY),
					new PaperSize(paperKind, width, height)),
				hStretch,
				vStretch
			);
		}
		
		/// <summary>
		/// Parses image data node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private Bitmap LoadPreviewImage(XmlNode node)
		{
			node = node.SelectSingleNode("PreviewImage");
			string imagePath = null;
			Bitmap asBitmap = null;
			
			XmlBasedTemplate.Parser.ParseImage(this, node, ref imagePath, ref asBitmap);
			
			// A readable file path wins over an embedded or resource bitmap; if the path is set
			// but the file is missing, asBitmap is returned, which stays null for a "File" image.
			if (!string.IsNullOrEmpty(imagePath))
				if (File.Exists(imagePath))
					return new Bitmap(imagePath);
				
			return asBitmap;
		}
#endregion
		
#region Methods of base class to be implemented
		/// <summary>
		/// We need to generate a custom page type here, since this is a template that has preconfigured Pages.
		/// </summary>
		/// <returns></returns>
		public override PageTypesCollection GeneratePageTypes()
		{
			return _pageTypes;
		}

		/// <summary>
		/// Fills a list of pages that are generated by default.
		/// </summary>
		/// <param name="pages">The collection of pages.</param>
		/// <param name="parameters">The parameters of the plugin.</param>
		public override void FillDefaultPages(PagesContainer pages, PluginParameters parameters)
		{
			foreach (string str in _defaultPageTypes)
			{
				// Each default page names a PageType Id; an unknown name throws
				// KeyNotFoundException from the dictionary.
				pages.AddPage(GeneratePageFromNode(_pageTemplates[str]));
			}
		}
		
		public override Page GenerateCustomPage(PageType pageType)
		{
			return GeneratePageFromNode(_pageTemplates[pageType.Id]);
		}
#endregion
		
#region Page creation routines
		private Page GeneratePageFromNode(XmlNode node)
		{
			XmlNode backgroundImageNode = node.SelectSingleNode("BackgroundImage");
			
			string paintBG = null;
			string stretchBG = null;
			if (backgroundImageNode != null)
			{
				paintBG = GetStringValue(backgroundImageNode, "Enabled");
				stretchBG = GetStringValue(backgroundImageNode, "StretchToFill");
			}
			
			// A missing element or empty text counts as false; any other text must be "True" or
			// "False" in any casing, or bool.Parse throws.
			bool paintBGAsBool = !string.IsNullOrEmpty(paintBG) && bool.Parse(paintBG);
			bool stretchBGAsBool = !string.IsNullOrEmpty(stretchBG) && bool.Parse(stretchBG);
			
			// This reads the page node's own Enabled child, not the one inside BackgroundImage.
			string crown = GetStringValue(node, "Enabled");
			bool crownAsBool = !string.IsNullOrEmpty(crown) && bool.Parse(crown);
			
			string id = GetStringValue(node, "Title");
			
			XmlNode layers = node.SelectSingleNode("Layers");
			
			LayersContainer cont;
			
			if (layers != null)
				cont = GetLayersContainer(layers);
			else
				cont = new LayersContainer();
			
			// The page type is looked up through the node's Id attribute, so a template node
			// without one throws here.
			return new Page(_pageTypes[node.Attributes["Id"].InnerText],
			         id, paintBGAsBool, stretchBGAsBool, cont, crownAsBool);
		}
		
		private LayersContainer GetLayersContainer(XmlNode node)
		{
			LayersContainer cont = new LayersContainer();
			
			XmlNodeList nodes = node.SelectNodes("Layer");
			if (nodes != null)
			{
				foreach (XmlNode layerNode in nodes)
				{
					GetLayer(layerNode, cont);
				}
			}
			return cont;
		}
		
		private void GetLayer(XmlNode node, LayersContainer cont)
		{
			Layer[] parentLayers = null;
			
			LayerMeta meta = null;
			Item item = null;
			ItemConfiguration itemConfig = null;
			
			bool locked = false;
			XmlAttribute lockAttrib = node.Attributes["Locked"];
			if (lockAttrib != null)
				bool.TryParse(lockAttrib.InnerText, out locked);
			
			XmlNode metaNode = node.SelectSingleNode("GeneralInformation");
			if (metaNode != null)
				meta = GetLayerMeta(metaNode);
			
			XmlNode itemNode = node.SelectSingleNode("Item");
			if (itemNode != null)
				item = GetItem(itemNode);
			
			XmlNode configNode = node.SelectSingleNode("ItemConfiguration");
			if (configNode != null)
				itemConfig = GetItemConfiguration(configNode);
			
			XmlNode parentsNode = node.SelectSingleNode("Parents");
			if (parentsNode != null)
				parentLayers = GetParentLayers(parentsNode, cont);
			
			// Layers are added in document order, so a layer can name as parents only layers that
			// appear before it in the same Layers list.
			cont.Add(meta, item, itemConfig, locked, true, null, parentLayers);
		}
		
		private Layer[] GetParentLayers(XmlNode node, LayersContainer cont)
		{
			XmlNodeList nodes = node.SelectNodes("ParentId");
			if (nodes != null)
			{
				// SelectNodes returns an empty list rather than null when nothing matches, so an
				// empty Parents element yields a zero-length array.
				Layer[] parentLayers = new Layer[nodes.Count];
				
				int curNode = 0;
				foreach (XmlNode node1 in nodes)
				{
					// Parent ids are resolved against the layers already added to cont.
					parentLayers[curNode++] = cont[node1.InnerText];
				}
				
				return parentLayers;
			}
			return null;
		}
		
		private LayerMeta GetLayerMeta(XmlNode node)
		{
			string id = GetAttributeValue(node, "Id");
			string title = GetStringValue(node, "Title");
			string category = GetStringValue(node, "Category");
			string description = GetStringValue(node, "Description");
			
			PointF[] bpoints = GetBasePoints(node.SelectSingleNode("BasePoints"));
			
			return new LayerMeta(id, category, title, description, bpoints);
		}

		private Item GetItem(XmlNode node)
		{
			ItemRequestEventArgs args = null;
			
			XmlAttribute guidAttrib = node.Attributes["TypeGuid"];
			if (guidAttrib != null)
			{
				string guid = guidAttrib.InnerText;
				args = new ItemRequestEventArgs(new Guid(guid));
			}
			else
			{
				// Without a TypeGuid attribute the Type attribute is required; its absence throws
				// NullReferenceException.
				string type = node.Attributes["Type"].InnerText;
				args = new ItemRequestEventArgs(type);
			}
			
			// The item comes only from ItemRequest subscribers; with none attached, args.Item
			// stays null and the layer gets no item.
			OnItemRequest(this, args);
			
			if (args.Item != null)
			{
				if (args.Item != null && args.Item is IXmlParsableItem)
					(args.Item as IXmlParsableItem).ParseItem(this, node);
				
				return args.Item;
			}
			return null;
		}
		
		
		private ItemConfiguration GetItemConfiguration(XmlNode node)
		{
			ItemConfigRequestEventArgs args = null;
			
			XmlAttribute guidAttrib = node.Attributes["TypeGuid"];
			if (guidAttrib != null)
			{
				string guid = guidAttrib.InnerText;
				args = new ItemConfigRequestEventArgs(new Guid(guid));
			}
			else
			{
				string type = node.Attributes["Type"].InnerText;
				args = new ItemConfigRequestEventArgs(type);
			}
			
			OnItemConfigurationRequest(this, args);
			
			if (args.ItemConfig != null)
			{
				if (args.ItemConfig != null && args.ItemConfig is IXmlParsableItem)
					(args.ItemConfig as IXmlParsableItem).ParseItem(this, node);
				
				return args.ItemConfig;
			}
			return null;
		}
#endregion
		
#region Xml data extraction Routines
		private string GetStringValue(XmlNode node, string xpath)
		{
			XmlNode node1 = node.SelectSingleNode(xpath);
			if (node1 != null)
				return node1.InnerText;
			
			return null;
		}
		
		private string GetAttributeValue(XmlNode node, string xpath)
		{
			if (node == null)
				return null;
			
			// Despite the parameter name this is an attribute name, not an XPath expression.
			if (node.Attributes[xpath] != null)
				return node.Attributes[xpath].Value;
			
			return null;
		}
		
		
		private PointF[] GetBasePoints(XmlNode node)
		{
			int curPoint;
			
			if (node == null)
				return null;
			
			XmlNodeList points = node.SelectNodes("Point");
			PointF[] basePoints = null;
			
			if (points != null)
			{
				curPoint = 0;
				basePoints = new PointF[points.Count];
				
				foreach (XmlNode pointNode in points)
				{
					// An empty Point element keeps its slot as PointF.Empty, so the array length
					// always equals the number of Point elements.
					if (!string.IsNullOrEmpty(pointNode.InnerText))
						basePoints[curPoint] = Conversions.ParsePointF(pointNode.InnerText);
					else
						basePoints[curPoint] = PointF.Empty;
					
					curPoint++;
				}
			}
			
			return basePoints;
		}
		
		private DateTime GetDateTimeValue(XmlNode node)
		{
			XmlNode node1 = node.SelectSingleNode("ReleaseDate");
			
			int year = 0;
			int month = 0;
			int day = 0;
			
			// ReleaseDate with Year, Month and Day is required; invariant culture keeps digit
			// parsing independent of the user's locale. An impossible date such as month 13 throws
			// from the DateTime constructor.
			year = int.Parse(GetStringValue(node1, "Year"), CultureInfo.InvariantCulture);
			month = int.Parse(GetStringValue(node1, "Month"), CultureInfo.InvariantCulture);
			day = int.Parse(GetStringValue(node1, "Day"), CultureInfo.InvariantCulture);
			
			return new DateTime(year, month, day);
		}
		
		private PointF[] GetFourBounds(int x, int y, int w, int h)
		{
			return GetFourBounds(new Rectangle(x, y, w, h));
		}
		
		private PointF[] GetFourBounds(RectangleF rect)
		{
			// Corners run clockwise from the top-left: a rectangle at (10, 20) sized 30 by 40
			// gives (10,20), (40,20), (40,60), (10,60).
			PointF[] bounds = new PointF[4];
			bounds[0] = new PointF(rect.Left, rect.Top);
			bounds[1] = new PointF(rect.Right, rect.Top);
			bounds[2] = new PointF(rect.Right, rect.Bottom);
			bounds[3] = new PointF(rect.Left, rect.Bottom);
			return bounds;
		}
#endregion
		
#region Additional methods
		/// <summary>
		/// Parses the passed in string as an xml.
		/// </summary>
		/// <param name="xmlString">Xml string that contains the data that might be used as
		/// a correct xml document.</param>
		/// <returns>Valid xml document</returns>
		public static XmlDocument GetXmlDocumentFromString(string xmlString)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xmlString);
			return doc;
		}
#endregion
		
#region Implementation of PluginBase's abstract properties
		/// <summary>
		/// Gets the title of the plugin.
		/// </summary>
		public override string Title
		{
			get { return _title; }
		}
		
		/// <summary>
		/// Gets the description of the plugin.
		/// </summary>
		public override string Description
		{
			get { return _description; }
		}
		
		/// <summary>
		/// Gets the author name.
		/// </summary>
		public override string Author
		{
			get { return _author; }
		}
		
		/// <summary>
		/// Gets the version number specified in the template file.
		/// </summary>
		public override Version Version
		{
			get { return _versionNumber; }
		}
		
		/// <summary>
		/// Gets release date of the plugin.
		/// </summary>
		public override DateTime ReleaseDate
		{
			get { return _releaseDate; }
		}
		
		/// <summary>
		/// Gets website given by the author of the specified template.
		/// </summary>
		public override string WebSite
		{
			get { return _webSite; }
		}
		
		/// <summary>
		/// Gets bitmap representation of the plugin.
		/// </summary>
		public override System.Drawing.Bitmap PreviewImage
		{
			get { return _previewImage; }
		}
		
		public override string Type
		{
			get { return _type; }
		}
		
		public override string Category
		{
			get { return _category; }
		}
		
		public string AdditionalsFolder
		{
			get { return _additionalsFolder; }
		}
		
		public string FullAdditionalsFolder
		{
			get { return _fullAdditionalsFolder; }
		}
#endregion
		
#region Properties not defined abstractly
		public override TemplateGlobalParameters TemplateGlobalParameters
		{
			get { return _outputParameters; }
		}
		
		public ResourceManager ResourceManager
		{
			get { return _resMan; }
		}
#endregion
		
#region Embeded Classes
		/// <summary>
		/// Helper class provides methods for parsing the xml data down into whatever
		/// managed types we know about.
		/// </summary>
		public static class Parser
		{
		
			/// <summary>
			/// These helpers return the type's default (false or 0) when the text does not parse,
			/// and throw on a null node.
			/// </summary>
			public static bool GetBool(XmlNode node)
			{
				bool res;
				bool.TryParse(node.InnerText, out res);
				return res;
			}
			
			public static float GetFloat(XmlNode node)
			{
				float res;
				float.TryParse(node.InnerText, out res);
				return res;
			}
			
			public static int GetInt(XmlNode node)
			{
				int res;
				int.TryParse(node.InnerText, out res);
				return res;
			}
			
			public static byte GetByte(XmlNode node)
			{
				byte res;
				byte.TryParse(node.InnerText, out res);
				return res;
			}
			
			public static string GetString(XmlNode node)
			{
				return node != null ? node.InnerText : (string.Empty);
			}
			
			public static Color GetColor(XmlNode node)
			{
				try
				{
					return Conversions.ParseColor(node.InnerText,
						node.Attributes["UseAlpha"] != null && node.Attributes["UseAlpha"].InnerText == "True");
				}
				catch
				{
					return Color.Empty;
				}
			}
			
			public static Rectangle GetRectangle(XmlNode node)
			{
				try
				{
					return Conversions.ParseRectangle(node.InnerText);
				}
				catch
				{
					return Rectangle.Empty;
				}
			}
			
			public static RectangleF GetRectangleF(XmlNode node)
			{
				try
				{
					return Conversions.ParseRectangleF(node.InnerText);
				}
				catch
				{
					return RectangleF.Empty;
				}
			}
			
			public static PointF[] GetPointFArray(XmlNode node)
			{
				try
				{
					// Every child node is parsed, so whitespace or comment children fail the parse
					// and the whole result becomes null.
					XmlNodeList points = node.ChildNodes;
					PointF[] retpoints = new PointF[points.Count];
					
					for (int i = 0; i < points.Count; i++)
					{
						retpoints[i] = Conversions.ParsePointF(points[i].InnerText);
					}
					return retpoints;
				}
				catch
				{
					return null;
				}
			}
			
			public static Point GetPoint(XmlNode node)
			{
				try
				{
					return Conversions.ParsePoint(node.InnerText);
				}
				catch
				{
					return Point.Empty;
				}
			}
			
			public static PointF GetPointF(XmlNode node)
			{
				try
				{
					return Conversions.ParsePointF(node.InnerText);
				}
				catch
				{
					return PointF.Empty;
				}
			}
			
			public static Size GetSize(XmlNode node)
			{
				try
				{
					return Conversions.ParseSize(node.InnerText);
				}
				catch
				{
					return Size.Empty;
				}
			}
			
			public static SizeF GetSizeF(XmlNode node)
			{
				try
				{
					return Conversions.ParseSizeF(node.InnerText);
				}
				catch
				{
					return SizeF.Empty;
				}
			}
			
			public static Font GetFont(XmlNode node)
			{
				string family;
				float size = 0;
				bool boldAsBool = false, italicAsBool = false, underlineAsBool = false, strikeoutAsBool = false;

				FontStyle fontStyle = FontStyle.Regular;
				
				try
				{
					
					family = node.SelectSingleNode("Family").InnerText;
					// Font size uses invariant culture, so templates must write a period as the
					// decimal separator.
					size = float.Parse(node.SelectSingleNode("Size").InnerText, CultureInfo.InvariantCulture);
					boldAsBool = bool.Parse(node.SelectSingleNode("Bold").InnerText);
					italicAsBool = bool.Parse(node.SelectSingleNode("Italic").InnerText);
					underlineAsBool = bool.Parse(node.SelectSingleNode("Underline").InnerText);
					strikeoutAsBool = bool.Parse(node.SelectSingleNode("Strikeout").InnerText);
				
					// figure out what style the font has:
					fontStyle = FontStyle.Regular;
					if (boldAsBool)
						fontStyle |= FontStyle.Bold;
					if (italicAsBool)
						fontStyle |= FontStyle.Italic;
					if (underlineAsBool)
						fontStyle |= FontStyle.Underline;
					if (strikeoutAsBool)
						fontStyle |= FontStyle.Strikeout;
					
					return new Font(new FontFamily(family), size, fontStyle);
				}
				catch
				{
					// On failure the sans-serif fallback keeps whatever size and style were read
					// before the error; if size is still 0 the Font constructor throws from inside
					// this catch.
					return new Font(FontFamily.GenericSansSerif, size, fontStyle);
				}
			}
			
			public static StringFormat GetStringFormat(XmlNode node)
			{
				try
				{
					// Starts from the typographic format so the flags not set here keep its
					// values; enum names are matched case-insensitively.
					StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
					
					sf.Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), node.SelectSingleNode("Alignment").InnerText, true);
					sf.LineAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), node.SelectSingleNode("LineAlignment").InnerText, true);
					sf.Trimming = (StringTrimming)Enum.Parse(typeof(StringTrimming), node.SelectSingleNode("Trimming").InnerText, true);
					
					return sf;
				}
				catch
				{
					// A missing or unknown Alignment, LineAlignment or Trimming yields null, not a
					// partial format.
					return null;
				}
			}
			
			/// <summary>
			/// Constructs a bitmap either as an image path(if it's stored as "file"), or as
			/// an actual bitmap (if it is stored as 'embeded')
			/// </summary>
			/// <param name="node">Xml Image node to parse.</param>
			/// <param name="imageAsPath">Output image path.</param>
			/// <param name="imageAsBitmap"></param>
			/// <param name="template"></param>
			public static void ParseImage(XmlBasedTemplate template, XmlNode node, ref string imageAsPath, ref Bitmap imageAsBitmap)
			{
				// Absent image nodes and nodes with no Type attribute leave both outputs
				// unchanged; an unknown Type value does the same.
				if (node == null)
					return;
				
				XmlAttribute sourceAttrib = node.Attributes["Type"];
				
				if (sourceAttrib != null)
				{
					string source = sourceAttrib.Value;
					
					switch (source)
					{
						case "File":
							
							if (template.FullAdditionalsFolder != null)
								imageAsPath = Path.Combine(template.FullAdditionalsFolder, node.InnerText);
							else
								imageAsPath = node.InnerText;
							
							break;
						case "Embeded":
							
							// The element text is Base64 data turned straight into a Bitmap.
							imageAsBitmap = Base64Encoding.FromBase64<Bitmap>(node.InnerText);
							
							break;
						case "Resource":
							
							// Needs a ResourceManager, which only the XmlDocument constructor
							// sets; on a file-loaded template this throws NullReferenceException.
							imageAsBitmap = template.ResourceManager.GetObject(node.InnerText) as Bitmap;
							
							break;
					}
				}
			}
		}
		#endregion
	}
}
