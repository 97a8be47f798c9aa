namespace Dranefen.Automation {
	#region Using Clauses
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Globalization;
	#endregion

	#region NumericTextBox
	/// <summary>
	/// Simple numeric only control
	/// </summary>
	public sealed class NumericTextBox : TextBox {
		#region Private Fields
		private bool mLockText;
		private bool mAllowFloatingPoint;
		private double mMinimum;
		private double mMaximum = 100;
		private double mLargeChange = 1;
		private double mSmallChange = (double) 0.1;
		private double mValue;
		/// <summary>
		/// Windows clipboard paste message; matched in WndProc so a paste is checked before the
		/// base handler inserts it.
		/// </summary>
		private int WM_PASTE = 0x0302;
		#endregion

		#region Constructor / Destructor
		/// <summary>
		/// Construct and initialise the box
		/// </summary>
		public NumericTextBox(bool allowFloatingPoint) {
			mAllowFloatingPoint = allowFloatingPoint;
		}

		/// <summary>
		/// Construct and initialise the box
		/// </summary>
		public NumericTextBox(bool allowFloatingPoint, double minimum, double maximum) {
			mAllowFloatingPoint = allowFloatingPoint;
			mMinimum = minimum;
			mMaximum = maximum;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Can we allow values like 7.56
		/// </summary>
		[DefaultValue(false)]
		public bool AllowFloatingPoint {
			get { return mAllowFloatingPoint; }
			set { mAllowFloatingPoint = value; }
		}

		/// <summary>
		/// Minimum value allowed
		/// </summary>
		[DefaultValue(0)]
		public double Minimum {
			get { return mMinimum; }
			set { mMinimum=(double) value; }
		}

		/// <summary>
		/// Maximum value allowed
		/// </summary>
		[DefaultValue(100)]
		public double Maximum {
			get { return mMaximum; }
			set { mMaximum=(double) value; }
		}

		/// <summary>
		/// Amount by which to make a large change when scrolling up or down
		/// </summary>
		public double LargeChnage {
			get { return mLargeChange; }
			set { mLargeChange=(double) value; }
		}

		/// <summary>
		/// Amount by which to make a small change when scrolling up or down
		/// </summary>
		public double SmallChange {
			get { return mSmallChange; }
			set { mSmallChange=(double) value; }
		}

		/// <summary>
		/// Holds the actual value that is being displayed in the text
		/// </summary>
		public double Value {
			get { return mValue; }
			set {
				if (value!=mValue) {
					// Out-of-range values are dropped without error, so an arrow step or wheel
					// turn past a bound leaves the value unchanged rather than clamping it.
					if (value>=mMinimum && value<=mMaximum) {
						mValue=(double) value;
						Text=mValue.ToString();
					}
				}
			}
		}
		#endregion

		#region TextBox Overrides
		/// <summary>
		/// Do not allow the text property to be set by designer code
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		 Browsable(false)]
		public override string Text {
			get { return base.Text; }
			set {
				base.Text=value;
			}
		}

		/// <summary>
		/// Check for paste event 
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m) {
			if (m.Msg == this.WM_PASTE) {
				IDataObject iData=Clipboard.GetDataObject();
				string ss=(string) iData.GetData(typeof(string));
				// The check runs on the text as it would look after the paste replaces the
				// selection, not on the clipboard text alone.
				if (!IsValid(ConcatenateText(ss))) {
					// Returning before base.WndProc swallows the paste, so the box keeps its old
					// text.
					m.Result=(IntPtr)0;
					return;
				}
			}
			base.WndProc (ref m);
		}

		/// <summary>
		/// Check the keys that are pressed to make sure they are valid for this control then update the value as we type
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e) {
			string t=string.Empty;
			base.OnKeyPress(e);
			// Control characters such as backspace and Ctrl shortcuts pass through unchecked, so
			// only printable input is validated here.
			if (!mLockText && Control.ModifierKeys!=Keys.Control && !char.IsControl(e.KeyChar)) {
				t=e.KeyChar.ToString();
				// Empty branch on purpose: a valid key is left unhandled so the base box inserts
				// it.
				if (IsValid(ConcatenateText(t)))
					;
				else
					e.Handled=true;
			}
		}

		/// <summary>
		/// Check for large and small changes when pressing up and down arrows
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e) {
			switch (e.KeyCode) {
				case Keys.Up:
					// When floating point is off the SmallChange step is rounded up to a whole
					// number, so the default 0.1 steps an integer box by 1.
					Value+=mAllowFloatingPoint?mSmallChange:Math.Ceiling(mSmallChange);
					break;
				case Keys.Down:
					Value-=mAllowFloatingPoint?mSmallChange:Math.Ceiling(mSmallChange);
					break;
				case Keys.Right:
					break;
			}
			base.OnKeyDown (e);
		}

		/// <summary>
		/// Make sure the value is set correctly
		/// </summary>
		/// <param name="e"></param>
		protected override void OnValidating(CancelEventArgs e) {
			base.OnValidating (e);
			if (!mLockText) {
				string decimalSep=CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				string negativeSign=CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
				// mLockText guards against key handling and re-validation while Text is being
				// rewritten below.
				mLockText=true;
				// Empty text or a lone separator or sign becomes the minimum, raised to 0 when the
				// minimum is negative, e.g. minimum -5 gives "0", minimum 3 gives "3".
				if (Text.Length==0 || Text==decimalSep || Text==negativeSign)
					Text=Math.Max(0,mMinimum).ToString();
				e.Cancel=!IsValid(Text);
				mLockText=false;
			}
		}

		/// <summary>
		/// Do some quick scrolling
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseWheel(MouseEventArgs e) {
			// Each wheel notch moves by one LargeChange whatever the delta size, e.g. delta -240
			// still moves by -1 step.
			int n=e.Delta>0?1:-1;
			Value+=mLargeChange*n;
			base.OnMouseWheel (e);
		}
		#endregion

		#region Private Nethods
		/// <summary>
		/// Parse the new string to make sure it is valid ready to call IsValid
		/// </summary>
		/// <param name="newText"></param>
		/// <returns></returns>
		private string ConcatenateText(string newText) {
			if (!string.IsNullOrEmpty(newText)) {
				// Builds the candidate text by replacing the current selection with the new input
				// at the caret, e.g. "1|2|3" with "2" selected and "9" typed gives "193".
				string currText=Text.Remove(SelectionStart, SelectionLength);
				string newStr = currText.Insert(SelectionStart, newText);
				return newStr;
			} else
				return Text;
		}

		/// <summary>
		/// Test to see if this text is valid for this control
		/// </summary>
		/// <param name="newText"></param>
		/// <returns></returns>
		private bool IsValid(string newText) {
			string decimalSep=CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			string negativeSign=CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
			// A lone negative sign is allowed as a partial entry only when the range admits
			// negatives; mValue reads 0 until more is typed.
			if (string.IsNullOrEmpty(newText) || (newText==negativeSign && mMinimum<0)) {
				mValue=0;
				return true;
			}
			try {
				if (mAllowFloatingPoint) {
					if (newText==decimalSep) {
						mValue=0;
						return true;
					}
					double val=double.Parse(newText);
					if (val>=mMinimum && val<=mMaximum) {
						mValue=val;
						return true;
					}
					return !mLockText && val>=0 && val<mMinimum && val<=mMaximum;
				} else {
					// Integer mode parses as long, so a decimal separator or exponent fails the
					// parse and is rejected by the catch below.
					long val=long.Parse(newText);
					if (val>=mMinimum && val<=mMaximum) {
						mValue=val;
						return true;
					}
					return !mLockText && val>=0 && val<mMinimum && val<=mMaximum;
				}
			} catch (Exception) {
				return false;
			}
		}
		#endregion
	}
	#endregion
}
