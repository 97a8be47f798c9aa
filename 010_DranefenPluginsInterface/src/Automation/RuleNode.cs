namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Node in a rule chain; after its rule runs, control goes to OnSuccessNode or OnFailureNode,
	/// and null ends that branch.
	/// </summary>
	public sealed class RuleNode
	{
		#region Delegates

		public delegate void NodeChangedHandler( object sender, NodeChangedEventArgs e );
		#endregion

		#region Events

		public event NodeChangedHandler SuccessNodeChanged;
		public event NodeChangedHandler FailureNodeChanged;
		#endregion

		#region Event handlers

		private void FireSuccessNodeChanged( object sender, NodeChangedEventArgs e )
		{
			if( SuccessNodeChanged != null ) 
				SuccessNodeChanged( sender, e );
		}
		private void FireFailureNodeChanged(object sender, NodeChangedEventArgs e)
		{
			if (FailureNodeChanged != null)
				FailureNodeChanged(sender, e);
		}
		#endregion

		#region Members
		/// <summary>
		/// Chains to the parameterless constructor so Parents is never null after construction.
		/// </summary>
		public RuleNode( RuleBase rule, string displayName, string comment ) : this()
		{
			_displayName = displayName;
			_comment = comment;
			_rule = rule;
		}
		public RuleNode()
		{
			_parents = new RuleNodeParents();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the display name of node
		/// </summary>
		public string DisplayName
		{
			get{return _displayName;}
			set{_displayName = value;}
		}
		/// <summary>
		/// Gets or sets the comment of node
		/// </summary>
		public string Comment
		{
			get{return _comment;}
			set{_comment = value;}
		}
		/// <summary>
		/// Gets or sets the collection of parents
		/// </summary>
		public RuleNodeParents Parents
		{
			get{return _parents;}
			set{_parents = value;}
		}
		/// <summary>
		/// Gets or sets the next success node after process
		/// </summary>
		public RuleNode OnSuccessNode
		{
			get{return _onSuccessNode;}
			set
			{
				// The old target is captured before assignment so handlers can compare old and new
				// links.
				RuleNode oldSuccessNode = _onSuccessNode;
				_onSuccessNode = value;
				// Fires on every assignment, even when the same node is set again.
				FireSuccessNodeChanged( this, new NodeChangedEventArgs( oldSuccessNode, value ) );
			}
		}
		/// <summary>
		/// Gets or sets the next node after failure
		/// </summary>
		public RuleNode OnFailureNode
		{
			get{return _onFailureNode;}
			set
			{
				// Same order as the success link: capture, assign, then notify.
				RuleNode oldFailureNode = _onFailureNode;
				_onFailureNode = value;
				FireFailureNodeChanged( this, new NodeChangedEventArgs( oldFailureNode, value ) );
			}
		}		
		/// <summary>
		/// Gets or sets the data of the node
		/// </summary>
		public RuleBase Data
		{
			// Setting Data raises no event, unlike the two links.
			get{ return _rule; }
			set{ _rule = value; }
		}
		/// <summary>
		/// Gets or sets unique node id ( do not changed if you not fully understand what are you doing )
		/// </summary>
		public int UniqueID
		{
			// Defaults to 0 until assigned; nothing here keeps it unique.
			get
			{
				return _uniqueID;
			}
			set
			{
				_uniqueID = value;
			}
		}
		#endregion
		/// <summary>
		/// Gets a string that represent current rule node
		/// </summary>
		public override string ToString()
		{
			// May return null when no display name was given.
			return _displayName;
		}

		#region Fields
		private string _displayName;
		private string _comment;
		private RuleBase _rule;

		/// <summary>
		/// Links to parents are not updated when OnSuccessNode or OnFailureNode change; callers
		/// keep them in step.
		/// </summary>
		private RuleNodeParents _parents;
		private RuleNode _onSuccessNode;
		private RuleNode _onFailureNode;
		private int _uniqueID = 0;
		#endregion
	}
}
