using System;

namespace Dranefen.PluginsInterface
{
	/// <summary>
	/// Indicates the key of a plug-in.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited=false, AllowMultiple=false)]
	public sealed class KeyAttribute : Attribute
	{
		/// <summary>
		/// One key per class and not inherited, so each subclass must declare its own.
		/// </summary>
		readonly string m_Key;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="key">The key for this plug-in.</param>
		public KeyAttribute(string key)
		{
			m_Key = key;
		}

		/// <summary>
		/// Gets the key for this plug-in.
		/// </summary>
		public string Key
		{
			get
			{
				return m_Key;
			}
		}
	}
}
