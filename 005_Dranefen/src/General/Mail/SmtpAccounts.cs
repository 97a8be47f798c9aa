/*
 * Holds SMTP account settings in a form the XmlSerializer can read and write: an account joins a
 * name, a sender email, an optional reply-to email, a server and credentials.
 * SmtpAccountsCollection stores each account twice, in a list that keeps insertion order and in a
 * dictionary keyed by account name, so Add, Remove and Clear each update both stores.
 * SmtpCredentials keeps the password only as a SecureString and converts through Cryptography on
 * every get and set. SmtpEmail turns its address and display name into a
 * System.Net.Mail.MailAddress.
 */
using System;
using System.Collections.Generic;

namespace Dranefen.General.Mail
{
    /// <summary>
    /// SMTP 账户。
    /// </summary>
    [Serializable]
    public class SmtpAccount
    {
        /// <summary>
        /// 账户名。
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("name")]
        public string AccountName;

        /// <summary>
        /// 电子邮箱。
        /// </summary>
        [System.Xml.Serialization.XmlElement("email")]
        public SmtpEmail Email;

        /// <summary>
        /// 回复邮箱。
        /// </summary>
        [System.Xml.Serialization.XmlElement("replyto")]
        public SmtpEmail ReplyTo;

        /// <summary>
        /// 电子邮箱服务器。
        /// </summary>
        [System.Xml.Serialization.XmlElement("server")]
        public SmtpServer Server;

        /// <summary>
        /// 凭据。
        /// </summary>
        [System.Xml.Serialization.XmlElement("credentials")]
        public SmtpCredentials Credentials;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object before it fills
        /// the attributed fields.
        /// </summary>
        public SmtpAccount() { }

        /// <summary>
        /// 初始化 SmtpAccount 类的新实例。
        /// </summary>
        public SmtpAccount(string name, SmtpEmail email, SmtpServer server, SmtpCredentials credentials)
        {
            // ReplyTo is not set here and stays null until assigned; the sender's address is then
            // used for replies.
            this.AccountName = name;
            this.Email = email;
            this.Server = server;
            this.Credentials = credentials;
        }

        /// <summary>
        /// 返回账户名。
        /// </summary>
        public override string ToString()
        {
            SmtpAccount account = this;

            return account.AccountName;
        }
    }

    /// <summary>
    /// SMTP 账户集合。
    /// </summary>
    [Serializable]
    public class SmtpAccountsCollection : ICollection<SmtpAccount>
    {
        /// <summary>
        /// The list backs the integer indexer, enumeration, Count, Contains and CopyTo, and it
        /// keeps accounts in the order they were added.
        /// </summary>
        private List<SmtpAccount> m_Accounts = new List<SmtpAccount>();
        /// <summary>
        /// The dictionary holds the same accounts keyed by AccountName and backs ContainsName and
        /// the string indexer.
        /// </summary>
        private Dictionary<string, SmtpAccount> m_NameAccountDictionary = new Dictionary<string, SmtpAccount>();

        /// <summary>
        /// 清空列表。
        /// </summary>
        public void Clear()
        {
            // Both stores are cleared together so that name lookups cannot find an account that
            // enumeration no longer returns.
            this.m_Accounts.Clear();
            this.m_NameAccountDictionary.Clear();
        }

        /// <summary>
        /// 是否包含项目。
        /// </summary>
        public bool Contains(SmtpAccount item)
        {
            // SmtpAccount does not override Equals, so this is a reference check: a separate
            // object with the same field values returns false.
            return this.m_Accounts.Contains(item);
        }

        /// <summary>
        /// 是否包含项目。
        /// </summary>
        public bool ContainsName(string accountName)
        {
            // Dictionary.ContainsKey throws ArgumentNullException when accountName is null.
            return this.m_NameAccountDictionary.ContainsKey(accountName);
        }

        /// <summary>
        /// 将集合复制到数组中。
        /// </summary>
        public void CopyTo(SmtpAccount[] array, int arrayIndex)
        {
            this.m_Accounts.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// 项目总数。
        /// </summary>
        public int Count
        {
            get
            {
                SmtpAccountsCollection collection = this;

                return collection.m_Accounts.Count;
            }
        }

        /// <summary>
        /// 是否只读。
        /// </summary>
        public bool IsReadOnly
        {
            // The collection is always writable, so ICollection callers may call Add and Remove.
            get { return false; }
        }

        /// <summary>
        /// 添加项目。
        /// </summary>
        public void Add(SmtpAccount account)
        {
            // Dictionary.Add requires a non-null AccountName that is not already present. A null
            // name throws ArgumentNullException, and a duplicate throws ArgumentException.
            this.m_Accounts.Add(account);
            this.m_NameAccountDictionary.Add(account.AccountName, account);
        }

        /// <summary>
        /// 移除项目。
        /// </summary>
        public bool Remove(SmtpAccount item)
        {
            // The name entry is removed first and its result is not used. The method returns the
            // list's result, which is false when this exact instance was not in the list.
            bool nameAccountDictionaryRemoveResult = this.m_NameAccountDictionary.Remove(item.AccountName);
            return this.m_Accounts.Remove(item);
        }

        /// <summary>
        /// 返回一部，用于循环访问。
        /// </summary>
        public IEnumerator<SmtpAccount> GetEnumerator()
        {
            SmtpAccountsCollection collection = this;

            // The collection hands out the list's own enumerator, so adding or removing accounts
            // during a foreach throws InvalidOperationException.
            return collection.m_Accounts.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            SmtpAccountsCollection collection = this;

            return collection.m_Accounts.GetEnumerator();
        }

        /// <summary>
        /// 指定索引项目。
        /// </summary>
        public SmtpAccount this[int index]
        {
            get
            {
                SmtpAccountsCollection account = this;

                // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
                return account.m_Accounts[index];
            }
        }

        /// <summary>
        /// 指定账户名项目。
        /// </summary>
        public SmtpAccount this[string name]
        {
            get
            {
                SmtpAccountsCollection account = this;

                // An unknown name throws KeyNotFoundException instead of returning null, so
                // callers should check ContainsName first.
                return account.m_NameAccountDictionary[name];
            }
        }
    }

    /// <summary>
    /// SMTP 凭据。
    /// </summary>
    [Serializable]
    public class SmtpCredentials
    {
        /// <summary>
        /// 用户名。
        /// </summary>
        [System.Xml.Serialization.XmlElement("username")]
        public string UserName;

        /// <summary>
        /// 域名。
        /// </summary>
        [System.Xml.Serialization.XmlElement("domain")]
        public string Domain;
        
        /// <summary>
        /// The password is held only in this SecureString. No plain-text copy is stored in a field.
        /// </summary>
        private System.Security.SecureString m_SecuredPassword;
        /// <summary>
        /// 密码。
        /// </summary>
        [System.Xml.Serialization.XmlElement("password")]
        public string Password
        {
            get
            {
                SmtpCredentials credentials = this;

                // Each read builds a new plain string from the secure copy. This getter is also
                // what XmlSerializer calls when it writes the password element.
                return Cryptography.SecureStringToString(credentials.m_SecuredPassword);
            }
            set
            {
                // Each write replaces the secure copy completely. XmlSerializer sets the password
                // through this setter when it reads XML.
                this.m_SecuredPassword = Cryptography.StringToSecureString(value);
            }
        }

        /// <summary>
        /// XmlSerializer needs this constructor and then sets Password through the property.
        /// </summary>
        public SmtpCredentials() { }

        /// <summary>
        /// 初始化 SmtpCredentials 类的新实例。
        /// </summary>
        public SmtpCredentials(string username, string password, string domain)
        {
            this.UserName = username;
            // The constructor writes the field directly, which gives the same result as assigning
            // Password.
            this.m_SecuredPassword = Cryptography.StringToSecureString(password);
            this.Domain = domain;
        }

        /// <summary>
        /// 返回用户名域名。
        /// 生成：
        /// 2012/5/18 16:45:41
        /// </summary>
        public override string ToString()
        {
            // For example, UserName "user" with Domain "corp" gives "user@corp", while a null or
            // empty Domain gives just "user".
            string userNameAndDomain = string.IsNullOrEmpty(this.Domain) ? this.UserName : string.Format("{0}@{1}", this.UserName, this.Domain);

            return userNameAndDomain;
        }
    }

    /// <summary>
    /// SMTP 电子邮箱。
    /// </summary>
    [Serializable]
    public class SmtpEmail
    {
        /// <summary>
        /// 显示名称。
        /// </summary>
        [System.Xml.Serialization.XmlElement("displayname")]
        public string DisplayName;

        /// <summary>
        /// 邮箱地址。
        /// </summary>
        [System.Xml.Serialization.XmlElement("address")]
        public string Address;
        
        /// <summary>
        /// XmlSerializer needs this parameterless constructor.
        /// </summary>
        public SmtpEmail() { }

        /// <summary>
        /// 初始化 SmtpEmail 类的新实例。
        /// </summary>
        public SmtpEmail(string address, string displayName)
        {
            this.Address = address;
            this.DisplayName = displayName;
        }

        /// <summary>
        /// 转为 MailAddress 类型。
        /// 生成：
        /// 2012/10/19 21:45:20
        /// </summary>
        public System.Net.Mail.MailAddress ToMailAddress()
        {
            SmtpEmail email = this;
            // MailAddress rejects a null, empty or malformed Address with an exception. A null
            // DisplayName is allowed.
            return new System.Net.Mail.MailAddress(email.Address, this.DisplayName);
        }

        /// <summary>
        /// 返回邮箱地址。
        /// </summary>
        public override string ToString()
        {
            SmtpEmail email = this;

            // Only the address is returned; the display name is left out.
            return email.Address;
        }
    }
}
