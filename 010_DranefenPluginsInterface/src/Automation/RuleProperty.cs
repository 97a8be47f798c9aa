/*
 * One named string setting of a rule, with a flag fixed at construction that says whether its
 * value is parseable. Setting Value raises PropertyChanged after storing, with the property as
 * sender; renaming raises nothing.
 */
using System.Xml;
using System;

namespace Dranefen.PluginsInterface.Automation
{    
	[Serializable]
	public class RuleProperty : IReadableRuleProperty
	{
		#region Delegates

		public delegate void PropertyChangedHandler( object sender, EventArgs e );
		#endregion

		#region Events

		public event PropertyChangedHandler PropertyChanged;
		#endregion
		#region Event handlers

		/// <summary>
		/// Checks for null so that setting Value with no subscribers does nothing more.
		/// </summary>
		private void FirePropertyChanged( object sender, EventArgs e )
		{
			if( PropertyChanged != null ) 
				PropertyChanged( sender, e );
		}
		#endregion

		#region Members
		public RuleProperty( string name, string value, bool parseable )
		{
			m_Parseable = parseable;
			m_Name = name;
			m_Value = value;
		}
		#endregion
		#region Fields

		private bool m_Parseable;
		private string m_Name;
		private string m_Value;
		#endregion
		#region Properties
		public string Name
		{
			get{ return m_Name; }
			set{ m_Name = value; }
		}
		public string Value
		{
			get{ return m_Value; }
			set
			{ 
				m_Value = value;
				FirePropertyChanged( this, EventArgs.Empty );
			}
		}
		public bool Parseable
		{
			get{ return m_Parseable; }
		}
		#endregion

		#region Utils
		public void FromXmlString( string xmlString )
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml( xmlString );
		}
		/// <summary>
		/// Returns the name, which is the text Swap in RuleProperties puts in its error message.
		/// </summary>
		public override string ToString()
		{
			return m_Name;
		}
		#endregion
	}
}
