using System;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace Dranefen.Update
{
    /// <summary>
    /// Represents a registry value.
    /// </summary>
    [Serializable]
    public sealed class VersionRegistryValue : IRestorable, IVersionComparable, IComparable
    {
        /// <summary>
        /// The registry hive where the value is located.
        /// </summary>
        public RegistryHive Hive;

        /// <summary>
        /// The Key where the value is located (not including hive).
        /// </summary>
        public String Key;

        /// <summary>
        /// The kind of value.
        /// </summary>
        public RegistryValueKind ValueKind;

        /// <summary>
        /// The name of the value - specify null for the nameless default value.
        /// </summary>
        public String ValueName;

        /// <summary>
        /// The new value of the (Value Name) under Key.
        /// </summary>
        public String Value;

        /// <summary>
        /// Remove key if empty after deleting value?
        /// </summary>
        public Boolean DeleteKeyIfEmpty;

        /// <summary>
        /// Default constructor for serialization.
        /// </summary>
        public VersionRegistryValue() {}

        /// <summary>
        /// Creates a new VersionRegistryValue.
        /// </summary>
        /// <param name="hive"></param>
        /// <param name="key"></param>
        /// <param name="valueName"></param>
        /// <param name="valueKind"></param>
        /// <param name="value"></param>
        public VersionRegistryValue(RegistryHive hive, String key, String valueName, RegistryValueKind valueKind, String value)
        {
            // DeleteKeyIfEmpty is not set here and defaults to false.
            Hive = hive;
            Key = key;
            ValueName = valueName;
            ValueKind = valueKind;
            Value = value;
        }

        /// <summary>
        /// A string representing the full location of the key value (Hive + Key + Name).
        /// </summary>
        [XmlIgnore]
        public String FullKeyValueString { get { return String.Format(@"{1}\{2}\{0}", ValueName, Hive, Key); } }

        /// <summary>
        /// A string representing the full location of the key value (Hive + Key + Name), including the value of the key.
        /// </summary>
        [XmlIgnore]
        public String FullValueString { get { return String.Format(@"{1}\{2}\{0}={3}", ValueName, Hive, Key, Value); } }

        /// <summary>
        /// Compares the retrieved value to the target value.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Compares the full path including the value, so the same location holding different
            // data compares as different.
            if (obj is VersionRegistryValue)
                return this.FullValueString.CompareTo((obj as VersionRegistryValue).FullValueString);

            throw new ArgumentException(@"Cannot compare VersionRegistryValue to non-VersionRegistryValue object");
        }

        /// <summary>
        /// Identifies the item as a registry value when items of different kinds are compared
        /// generically.
        /// </summary>
        public String Type { get { return "RegistryValue"; } }

        /// <summary>
        /// The Id leaves out the data, so two versions of one value share an Id. CompareVersionTo
        /// then tells them apart by their data.
        /// </summary>
        public String Id { get { return this.FullKeyValueString; } }

        public int CompareVersionTo(IVersionComparable versionObject)
        {
            if (versionObject is VersionRegistryValue)
                return this.FullValueString.CompareTo((versionObject as VersionRegistryValue).FullValueString);

            throw new ArgumentException(@"Cannot compare VersionRegistryValue to non-VersionRegistryValue object");
        }

        // Restorable
        private Boolean m_BackupCreated = false;
        private Boolean m_TriedLoading   = false;
        private RegistryKey m_RegKey = null;

        /// <summary>
        /// State is ignored and no old data is read. Restore can only re-write this object's own
        /// Value or delete it.
        /// </summary>
        void IRestorable.Backup(VersionObjectState state)
        {
            // Backup doesn't really exist for registry values - we either set them or delete them.
            m_BackupCreated = true;
        }

        void IRestorable.Restore(VersionObjectState state)
        {
            if (m_BackupCreated)
            {
                // An update or deletion is undone by writing this object's Value back. An addition
                // is undone by deleting it.
                if (state == VersionObjectState.Updated || state == VersionObjectState.Deleted)
                    SetValue();
                else
                    DeleteValue();
            }
        }

        void IRestorable.RemoveBackup(VersionObjectState state)
        {
            m_BackupCreated = false;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        public void SetValue()
        {
            // Creates the key (with write access) when the value is absent and caches that key for
            // the write below.
            if (!this.Exists)
                Key_SetInstance(GetKey(Hive, Key));

            this.Key_GetInstance().SetValue(ValueName, Value, ValueKind);
        }

        /// <summary>
        /// Opens the key writable and returns null if it does not exist or the hive is not listed.
        /// </summary>
        private RegistryKey GetInstance(RegistryHive hive, String key)
        {
            switch(hive)
            {
                default:
                    return null;
                case RegistryHive.ClassesRoot:
                    return Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, true);
                case RegistryHive.CurrentConfig:
                    return Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(key, true);
                case RegistryHive.CurrentUser:
                    return Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, true);
                case RegistryHive.DynData:
                    return Microsoft.Win32.Registry.DynData.OpenSubKey(key, true);
                case RegistryHive.LocalMachine:
                    return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, true);
                case RegistryHive.PerformanceData:
                    return Microsoft.Win32.Registry.PerformanceData.OpenSubKey(key, true);
                case RegistryHive.Users:
                    return Microsoft.Win32.Registry.Users.OpenSubKey(key, true);
            }
        }

        /// <summary>
        /// Creates the key if it is missing, or opens it if it exists.
        /// </summary>
        private RegistryKey GetKey(RegistryHive hive, String key)
        {
            switch (hive)
            {
                default:
                    return null;
                case RegistryHive.ClassesRoot:
                    return Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                case RegistryHive.CurrentConfig:
                    return Microsoft.Win32.Registry.CurrentConfig.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                case RegistryHive.CurrentUser:
                    return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                case RegistryHive.DynData:
                    return Microsoft.Win32.Registry.DynData.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                case RegistryHive.LocalMachine:
                    return Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                case RegistryHive.PerformanceData:
                    return Microsoft.Win32.Registry.PerformanceData.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                case RegistryHive.Users:
                    return Microsoft.Win32.Registry.Users.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
        }

        /// <summary>
        /// DeleteSubKey removes only a key with no subkeys, and the false flag means a missing key
        /// raises no error.
        /// </summary>
        private void DeleteKeyRecursive(RegistryHive hive, String key)
        {
            switch (hive)
            {
                default:
                    break;
                case RegistryHive.ClassesRoot:
                    Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(key, false);
                    break;
                case RegistryHive.CurrentConfig:
                    Microsoft.Win32.Registry.CurrentConfig.DeleteSubKey(key, false);
                    break;
                case RegistryHive.CurrentUser:
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(key, false);
                    break;
                case RegistryHive.DynData:
                    Microsoft.Win32.Registry.DynData.DeleteSubKey(key, false);
                    break;
                case RegistryHive.LocalMachine:
                    Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(key, false);
                    break;
                case RegistryHive.PerformanceData:
                    Microsoft.Win32.Registry.PerformanceData.DeleteSubKey(key, false);
                    break;
                case RegistryHive.Users:
                    Microsoft.Win32.Registry.Users.DeleteSubKey(key, false);
                    break;
            }
        }

        /// <summary>
        /// Deletes the value.
        /// </summary>
        public void DeleteValue()
        {
            // The value is deleted only when it is present, since deleting a missing value throws.
            if (this.Exists)
                this.Key_GetInstance().DeleteValue(this.ValueName);

            // The key is removed only when it holds no values and no subkeys, so other data under
            // it is kept.
            if(DeleteKeyIfEmpty && this.Key_GetInstance() != null && this.Key_GetInstance().ValueCount == 0 && this.Key_GetInstance().SubKeyCount == 0)
                DeleteKeyRecursive(Hive, Key);
        }

        /// <summary>
        /// Whether the key value exists.
        /// </summary>
        public Boolean Exists { get { return (this.Key_GetInstance() != null && this.Key_GetInstance().GetValue(this.ValueName) != null); } }

        /// <summary>
        /// The key is opened once and cached, including a null result, so a key created later is
        /// seen only through Key_SetInstance.
        /// </summary>
        internal RegistryKey Key_GetInstance()
        {
            if (!m_TriedLoading)
            {
                m_RegKey = GetInstance(Hive, Key);
                m_TriedLoading = true;
            }
            return m_RegKey;
        }

        internal void Key_SetInstance(RegistryKey value) { m_RegKey = value; }
    }
}
