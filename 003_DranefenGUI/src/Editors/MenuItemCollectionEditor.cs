/*
 * Designer collection editor whose newly added items are created as MenuItem from
 * Dranefen.GUI.Design.
 */
using System;
using System.ComponentModel.Design;
using Dranefen.GUI.Design;

namespace Dranefen.GUI.Editors
{
    public sealed class MenuItemCollectionEditor : CollectionEditor
    {
        public MenuItemCollectionEditor( Type type )
            : base( type )
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof( MenuItem );
        }
    }
}
