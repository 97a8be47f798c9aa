/*
 * Designer collection editor whose newly added items are created as TaskPanel instances.
 */
using System;
using System.ComponentModel.Design;
using Dranefen.GUI.Design;

namespace Dranefen.GUI.Editors
{
    public sealed class TaskPanelCollectionEditor : CollectionEditor
    {
        public TaskPanelCollectionEditor( Type type )
            : base( type )
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof( TaskPanel );
        }
    }
}
