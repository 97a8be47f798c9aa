using System.Collections.Generic;

namespace Dranefen.General.Mail
{
    /// <summary>
    /// 收件者。
    /// 生成：
    /// 2012/12/31 19:16:46
    /// </summary>
    public class RecipientCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// 添加项目。
        /// </summary>
        public void Add(Recipient value)
        {
            // Every other Add overload ends here, so this is the single insertion point.
            this.List.Add(value);
        }

        /// <summary>
        /// 添加项目。
        /// 生成：
        /// 2013/1/13 13:35:56
        /// </summary>
        public void Add(string address)
        {
            // Builds a Recipient of type To with no display name.
            this.Add(new Recipient(address));
        }

        /// <summary>
        /// 添加项目。
        /// 生成：
        /// 2013/1/13 13:36:04
        /// </summary>
        public void Add(string address, string displayName)
        {
            this.Add(new Recipient(address, displayName));
        }

        /// <summary>
        /// 添加项目。
        /// 生成：
        /// 2013/1/13 13:36:12
        /// </summary>
        public void Add(string address, RecipientType recipientType)
        {
            this.Add(new Recipient(address, recipientType));
        }

        /// <summary>
        /// 添加项目。
        /// 生成：
        /// 2013/1/13 13:45:24
        /// </summary>
        public void Add(string address, string displayName, RecipientType recipientType)
        {
            this.Add(new Recipient(address, displayName, recipientType));
        }

        /// <summary>
        /// 指定索引项目。
        /// </summary>
        public Recipient this[int index]
        {
            get
            {
                // The shown Add overloads only store Recipient objects, so the cast holds for
                // items added through them.
                return (Recipient)this.List[index];
            }
        }

        /// <summary>
        /// 转为 API 类型。
        /// 生成：
        /// 2013/1/14 14:31:34
        /// </summary>
        internal MapiRecipDescArray CvToAPI()
        {
            RecipientCollection recipients = this;

            // Passes this collection instance itself to MapiRecipDescArray.
            return new MapiRecipDescArray(recipients);
        }
    }
}
