/*
 * Keeps named settings as string arrays in two Hashtables, one for current values and one for
 * defaults, and raises ParameterChanged when a stored value actually differs. Reads fall back to
 * the defaults: GetParameter copies a default into the current table the first time a name has no
 * usable value. SetDefaultParameter seeds a current value only when none exists yet. Only the
 * current table is written to and read from XML, as one parameter element per name. Clone and
 * SetAs copy between instances, and SetAs raises the event only for names whose values differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
namespace Dranefen.General
{
    /// <summary>
    /// Serialized as a parameter element with a name attribute and one value child per array
    /// element, all without a namespace.
    /// </summary>
    [Serializable,XmlRoot("parameter", Namespace = "", IsNullable = false)]
    public struct Parameter
    {
        [XmlAttribute("name", Form = XmlSchemaForm.Unqualified)]
        public string Name;

        [XmlElement("value", Form = XmlSchemaForm.Unqualified)]
        public string[] Values;
        /// <summary>
        /// Empty leaves both Name and Values null.
        /// </summary>
        public static readonly Parameter Empty = new Parameter();

        public static Parameter Create(string name, string[] value)
        {
            return new Parameter { Name = name, Values = value };
        }
    }

    /// <summary>
    /// OldValue is null when the name had no current value before the change, because SetParameter
    /// passes it that way.
    /// </summary>
    public sealed class ParameterChangedEventArgs : EventArgs
    {
    	private string __name;
    	private string[] __newValue;
    	private string[] __oldValue;
        public ParameterChangedEventArgs(string name, string[] oldValue, string[] newValue)
        {
        __name = name; __oldValue = oldValue; __newValue = newValue;
        }
        public string[] OldValue
        {
            get{return __oldValue;}
        }
        public string[] NewValue
        {
            get{return __newValue;}
        }
        public string Name
        {
            get{return __name;}
        }
    }
    [Serializable, XmlRoot("parameters", Namespace = "", IsNullable = false)]
    public sealed class Parameters : ICloneable, IXmlSerializable
    {
    	/// <summary>
    	/// Set only by the second constructor or setHostingConfiguration, and handed on unchanged
    	/// to clones.
    	/// </summary>
    	private Configuration m_HostingConfiguration;
        // Default parameters
        private Hashtable m_DefaultParameters = new Hashtable();
        // Parameters
        private Hashtable m_Parameters = new Hashtable();
        // Locking object
        private object parametersLock = new object();

        public Parameters()
        {
        }
        public Parameters(Configuration hostingConfiguration)
        {
            m_HostingConfiguration = hostingConfiguration;
        }

        #region Events
        /// <summary>
        /// Raised from SetParameter after the lock is released, but from SetAs while parametersLock
        /// is still held.
        /// </summary>
        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;
        private void OnParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            if (ParameterChanged != null)
                ParameterChanged(sender, e);
        }
        #endregion
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializes each child parameter element and adds it to the current table without
        /// raising ParameterChanged or touching SettingsChanged; a repeated name makes
        /// Hashtable.Add throw ArgumentException.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XmlSerializer s = new XmlSerializer(typeof(Parameter));
            // IsEmptyElement must be read before Read moves past the start tag, because an empty
            // parameters element has no end tag to consume.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (isEmpty)
                return;
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                Parameter p = (Parameter)s.Deserialize(reader);
                // MoveToContent skips whitespace between elements so the loop test sees either the
                // next start tag or the closing end tag.
                reader.MoveToContent();
                m_Parameters.Add(p.Name, p.Values);
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only current values, never defaults; the empty prefix mapping keeps the
        /// serializer from adding xsi and xsd namespace declarations to each element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer s = new XmlSerializer(typeof(Parameter));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            foreach (string key in m_Parameters.Keys)
            {
                s.Serialize(writer, Parameter.Create(key, m_Parameters[key] as string[]), ns);
            }
            s = null;
        }
        #endregion

        /// <summary>
        /// Completely removes a parameter from the list of parameters.
        /// </summary>
        public void RemoveParameter(string name)
        {lock (parametersLock) {            if (m_Parameters.ContainsKey(name))
                m_Parameters.Remove(name);
            // Set even when the name was absent; a removal never raises ParameterChanged.
            m_SettingsChanged = true;
        }}
        public bool SetParameter(string name, string value, bool skipChangedEvent)
        {
            return SetParameter(name, new string[] { value }, skipChangedEvent);
        }
        public bool SetParameter(string name, string value)
        {
            return SetParameter(name, new string[] { value });
        }

        /// <summary>
        /// Sets a new parameter or value shizzle...
        /// </summary>
        public bool SetParameter(string name, string[] value)
        {
            return SetParameter(name, value, false);
        }

        /// <summary>
        /// Returns true when the name is new or its array differs in length or in any element,
        /// comparing strings by value. Example: stored {"a","b"} and new {"a","c"} gives true and
        /// raises the event; new {"a","b"} gives false and no event, though the new array still
        /// replaces the old one.
        /// </summary>
        public bool SetParameter(string name, string[] value, bool skipChangedEvent)
        {
            bool ret = true;
            string[] oldValue = null;
            lock (parametersLock)
            {
                if (m_Parameters.ContainsKey(name))
                {
                    oldValue = m_Parameters[name] as string[];
                    // A stored null or a different length skips the loop and leaves ret true.
                    if (oldValue != null && oldValue.Length == value.Length)
                    {
                        ret = false;
                        for (int i = 0; i < oldValue.Length && !ret; i++)
                        {
                            if (oldValue[i] != value[i])
                                ret = true;
                        }
                    }
                    m_Parameters[name] = value;
                }
                else
                {
                    m_Parameters.Add(name,
                    value);
                }}
                // Set even when ret is false, so storing an identical value still marks the
                // settings as changed.
                m_SettingsChanged = true;

                // Raised after the lock is released, so handlers can call back into this instance.
                if (ret && !skipChangedEvent)
                    OnParameterChanged(this, new ParameterChangedEventArgs(name, oldValue, value));
                 return ret;
            }
        /// <summary>
        /// Sets any enumeration as a parameter.
        /// </summary>
        public bool SetEnumParameter<T>(string name, T value)
        {
            return SetEnumParameter<T>(name, value, false);
        }
        /// <summary>
        /// Stores value.ToString(), which for an enum is its member name such as "Red"; T is
        /// unconstrained, so any type is accepted.
        /// </summary>
        public bool SetEnumParameter<T>(string name, T value, bool skipChangedEvent)
        {
            return SetParameter(name, value.ToString(), skipChangedEvent);
        }

        /// <summary>
        /// Sets any enumeration as a parameter, but as a default setting.
        /// </summary>
        public void SetDefaultEnumParameter<T>(string name, T value)
        {
            SetDefaultParameter(name, new string[] { value.ToString() });
        }
        public void SetDefaultParameter(string name, string value)
        {
            SetDefaultParameter(name, new string[] { value });
        }
        /// <summary>
        /// Registers or replaces a default; if no current value exists, SetParameter copies it into
        /// the current table and raises ParameterChanged with a null old value.
        /// </summary>
        public void SetDefaultParameter(string name, string[] value)
        {
            lock (parametersLock)
            {
                if (m_DefaultParameters.ContainsKey(name))
                {
                    m_DefaultParameters[name] = value;
                }
                else
                {
                    m_DefaultParameters.Add(name,
                    value);
                }
            }
            // Checked after the lock is released; an existing current value is never overwritten
            // by a new default.
            if (!m_Parameters.Contains(name))
            {
                SetParameter(name, value);
            }
        }
        /// <summary>
        /// Returns element 0 of the current value. A missing name gives null from the Hashtable
        /// indexer, and an empty array has no element 0; either exception is caught, the default is
        /// copied into the current table and its first element returned. If the name has no default
        /// either, the final indexing throws out of the catch.
        /// </summary>
        public string GetParameter(string name)
        {
            object ret;
            try
            {
                return (m_Parameters[name] as string[])[0];
            }
            catch
            {
				ret = m_DefaultParameters[name];
                if (ret is string)
                    SetParameter(name, ret as string);
                else
                    SetParameter(name, ret as string[]);
                return (m_DefaultParameters[name] as string[])[0];
            }
        }
        /// <summary>
        /// The Hashtable indexer returns null for a name it does not hold, so a missing name
        /// returns null here instead of reaching the default fallback.
        /// </summary>
        public string[] GetParameterValues(string name)
        {
            try
            {
                return m_Parameters[name] as string[];
            }
            catch
            {
                SetParameter(name, m_DefaultParameters[name] as string[]);
                return m_DefaultParameters[name] as string[];
            }
        }

		/// <summary>
		/// Returns the value of parameter 'name' converted to an enum of type T. 
		/// </summary>
		public T GetEnumParameter<T>(string name)
		{
            // GetParameter already falls back to the default when there is no current value; the
            // catch below handles a stored string that Enum.Parse rejects, neither a member name
            // nor a number, by parsing the default instead.
            string parameter = GetParameter(name);
			try
			{
				return (T)Enum.Parse(typeof(T), parameter);
			}
			catch
			{
				return GetDefaultEnumParameter<T>(name);
			}
		}

		/// <summary>
		/// Returns a default parameter with a given name.
		/// </summary>
		public string GetDefaultParameter(string name)
		{
			// Throws NullReferenceException when no default is registered, since the indexer then
			// yields null.
			return (m_DefaultParameters[name] as string[])[0];
		}

		/// <summary>
		/// Returns a default enum parameter with a given name.
		/// </summary>
		public T GetDefaultEnumParameter<T>(string name)
		{
			return (T)Enum.Parse(typeof(T), (m_DefaultParameters[name] as string[])[0]);
		}

		/// <summary>
		/// Returns all defaultparameter values with a given name.
		/// </summary>
		public string[] GetDefaultParameterValues(string name)
		{
			return m_DefaultParameters[name] as string[];
		}

		/// <summary>
		/// Clears all parameters.
		/// </summary>
		public void Clear()
		{
			// Removes only current values; defaults remain, so a later GetParameter restores each
			// name from its default. No lock is taken, no event is raised and SettingsChanged
			// keeps its value.
			m_Parameters.Clear();
		}

		/// <summary>
		/// Checks if the set of paramaters contains the parameter with the given name.
		/// </summary>
		public bool Contains(string name)
		{
			return m_Parameters.ContainsKey(name);
		}

		/// <summary>
		/// Gets the configuration this object hosts.
		/// </summary>
		public Configuration HostingConfiguration
		{
			get { return m_HostingConfiguration; }
		}

        /// <summary>
        /// Replaces the hosting configuration after construction; callable only from within the
        /// same assembly.
        /// </summary>
        internal void setHostingConfiguration(Configuration configuration)
        {
            m_HostingConfiguration = configuration;
        }
        #region Triggers

        /// <summary>
        /// Raises ParameterChanged with the given values without reading or changing any stored
        /// parameter.
        /// </summary>
        public void RaiseParameterChangedEvent(string name, string[] oldValue, string[] newValue)
        {
            OnParameterChanged(this, new ParameterChangedEventArgs(name, oldValue, newValue));
        }
        /// <summary>
        /// Wraps each string into a one-element array before raising.
        /// </summary>
        public void RaiseParameterChangedEvent(string name, string oldValue, string newValue
            )
        {
            OnParameterChanged(this, new ParameterChangedEventArgs(name, new string[] { oldValue },
            new string[] { newValue }));
        }
        #endregion
        #region Settings
		/// <summary>
		/// Set true by SetParameter and RemoveParameter; nothing in this class resets it, so
		/// callers clear it through the setter.
		/// </summary>
		private bool m_SettingsChanged;
		/// <summary>
		/// Gets whether the settings have changed since the last save (or since the configuration was loaded).
		/// </summary>
		public bool SettingsChanged
		{
			get { return m_SettingsChanged; }
			set { m_SettingsChanged = value; }
		}
        #endregion
        #region ICloneable Members

        /// <summary>
        /// Explicit for ICloneable.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Create a deep copy of the current parameters.
        /// </summary>
        public Parameters Clone()
        {
            IDictionaryEnumerator en;
            // The copy shares the hosting configuration, and the string arrays are stored by
            // reference, so both instances hold the same array objects.
            Parameters ret = new Parameters(this.m_HostingConfiguration);
            lock (parametersLock)
            {
                en = this.m_Parameters.GetEnumerator();
                en.Reset();
                while (en.MoveNext())
                {
                    // SetParameter on the new instance also marks its SettingsChanged true; no
                    // handlers are attached to it yet, so its events reach nobody.
                    ret.SetParameter(en.Key as string, en.Value as string[]);
                }
                // Defaults are copied after current values, so SetDefaultParameter finds each of
                // those names already present and leaves them; a default with no current value is
                // also copied into the clone's current table.
                en = m_DefaultParameters.GetEnumerator();
                en.Reset();
                while (en.MoveNext())
                {
                    ret.SetDefaultParameter(en.Key as string, en.Value as string[]);
                }
            }
            return ret;
        }
        /// <summary>
        /// Copies all settings to this parameters instance.
        /// </summary>
        /// <param name="parameters"></param>
        public void SetAs(Parameters parameters)
        {
            // Compares only names present in both instances; names held only by the source are not
            // added, and names held only here are kept.
            List<string> changedParams;
            IDictionaryEnumerator en;
            lock (parametersLock)
            {
                // Changed names are collected first because assigning into m_Parameters while its
                // enumerator is live would invalidate that enumerator.
                changedParams = new List<string>();
                en = m_Parameters.GetEnumerator();
                en.Reset();
                while (en.MoveNext())
                {
                    string name = en.Key as string;
                    if (parameters.Contains(name))
                    {
                        string[] value1 = en.Value as string[];
                        string[] value2 = parameters.GetParameterValues(name);
                        // Here ret means equal, the reverse of SetParameter's result: a null local
                        // value or a length mismatch counts as changed.
                        bool ret = true;
                        if(value1 != null && value1.Length == value2.Length)
                        {
                            for (int i = 0; i < value1.Length && ret != false; i++)
                            {
                                if (value1[i] != value2[i])
                                    ret = false;
                            }
                        }
                        else
                            ret = false;
                        if (!ret)
                            changedParams.Add(name);
                    }
                }
                string[] oldValue, newValue;
                // Each changed name takes the source's array and raises one event while
                // parametersLock is held; SettingsChanged is not set here. Example: local {"1"}
                // and source {"2"} replaces the value and raises OldValue {"1"}, NewValue {"2"}.
                foreach (string key in changedParams)
                {
                    oldValue = m_Parameters[key] as string[];
                    newValue = parameters.GetParameterValues(key);
                    m_Parameters[key] = newValue;
                    OnParameterChanged(this, new ParameterChangedEventArgs(key, oldValue, newValue));
                }
            }
        }
        #endregion
    }
}
