/*
 * Exception that carries an execution result and an event type along with a text; Message is
 * overridden to return that text, so Message and Information always agree.
 */
using System;

namespace Dranefen.PluginsInterface.Automation
{
	public sealed class MethodExecutionException : Exception
	{
		#region Fields
		private EventTypes eventType;
		private ExecutionResult executionResult;
		private string information;
		#endregion

		#region Members
		/// <summary>
		/// Calls the parameterless base constructor, so no inner exception is kept.
		/// </summary>
		public MethodExecutionException( string information, ExecutionResult result, EventTypes eventType ) 
		{ 
			this.eventType = eventType;
			this.executionResult = result;
			this.information = information;
		}
		#endregion

		#region Proeprties
		public override string Message
		{
			get{ return information; }
		}
		public string Information
		{
			get{ return information; }
		}
		public ExecutionResult Result
		{
			get{ return executionResult; }
		}
		public EventTypes EventType
		{
			get{ return eventType; }
		}
		#endregion
	}
}
