/*
 * Holds the fixed descriptive data for one layer: a key, a category, a title, a description and an
 * array of bounding points, all set once by the constructor.
 */
using System.Drawing;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	/// <summary>
	/// Layer Meta Information
	/// </summary>
	public class LayerMeta
	{
		private string _key;
		private string _title;
		private string _description;
		private string _category;
		/// <summary>
		/// The array reference is stored and returned as given, so whoever holds it can still
		/// change its points.
		/// </summary>
		private PointF[] _boundingPoints;

		public LayerMeta(string key, string category, string title, string description, PointF[] boundingPoints)
		{
			_key = key;
			_category = category;
			_title = title;
			_description = description;
			_boundingPoints = boundingPoints;
		}

		/// <summary>
		/// LayersContainer uses this key as the dictionary key for the layer, so it must be unique
		/// within one container.
		/// </summary>
		public string Key
		{
			get { return _key; }
		}

		public string Title
		{
			get { return _title; }
		}

		public string Description
		{
			get { return _description; }
		}

		public string Category
		{
			get { return _category; }
		}

		public PointF[] BoundingPoints
		{
			get { return _boundingPoints; }
		}
	}
}
