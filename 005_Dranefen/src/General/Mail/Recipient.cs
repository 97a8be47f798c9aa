namespace Dranefen.General.Mail
{
    /// <summary>
    /// 收件者。
    /// </summary>
    public class Recipient
    {
        /// <summary>
        /// 地址。
        /// </summary>
        public string Address;

        /// <summary>
        /// 显示名称。
        /// </summary>
        public string DisplayName;

        /// <summary>
        /// 收件者类型。
        /// </summary>
        public RecipientType RecipientType = RecipientType.To;

        /// <summary>
        /// 初始化 Recipient 的新实例。
        /// </summary>
        public Recipient(string address)
        {
            // RecipientType keeps its field default of To.
            this.Address = address;
        }

        /// <summary>
        /// 初始化 Recipient 的新实例。
        /// </summary>
        public Recipient(string address, string displayName)
        {
            this.Address = address;
            this.DisplayName = displayName;
        }

        /// <summary>
        /// 初始化 Recipient 的新实例。
        /// </summary>
        public Recipient(string address, RecipientType recipientType)
        {
            this.Address = address;
            this.RecipientType = recipientType;
        }

        /// <summary>
        /// 初始化 Recipient 的新实例。
        /// </summary>
        public Recipient(string address, string displayName, RecipientType recipientType)
        {
            this.Address = address;
            this.DisplayName = displayName;
            this.RecipientType = recipientType;
        }

        /// <summary>
        /// 转为 API 类型。
        /// 生成：
        /// 2013/1/13 13:48:17
        /// </summary>
        internal MapiRecipDesc ToAPI()
        {
            MapiRecipDesc result = new MapiRecipDesc();
            // Only null counts as no display name; an empty string takes the else branch.
            if (this.DisplayName == null)
            {
                // Without a display name, the address alone goes into name and address stays unset.
                result.name = this.Address;
            }
            else
            {
                result.name = this.DisplayName;
                result.address = this.Address;
            }
            // Passes the enum's numeric value, so renumbering RecipientType members changes what
            // recipClass receives.
            result.recipClass = (int)this.RecipientType;
            return result;
        }
    }
}
