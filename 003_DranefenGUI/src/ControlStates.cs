namespace Dranefen.GUI
{
    /// <summary>
    /// The state of a control, when it is displayed.
    /// 
    /// Active - visible, will respond, focused somewhere else and it is active.
    /// Disabled - visible, is disabled, used for buttons, windows, etc.. it's a general control state
    /// Focused - visible, focused, and it is the control that user gave it's mouse to
    /// Hover - visible, focus might or might not be, but the user is hovering with his mouse over
    /// Normal - visible, will respond, but the user is not doing anything with it
    /// Pushed - visible, focus is, or not, and the user has clicked on it
    /// </summary>
    public enum ControlStates
    {
        /// <summary>
        /// Values follow declaration order, Active 0 through Pushed 5, so a zero-initialized field
        /// reads Active, not Normal. Add new states at the end so stored numbers keep their
        /// meaning.
        /// </summary>
        Active,      // visible, will respond, focused somewhere else and it is active
        Disabled,    // visible, is disabled, used for buttons, windows, etc.. it's a general control state
        Focused,     // visible, focused, and it is the control that user gave it's mouse to
        Hover,       // visible, focus might or might not be, but the user is hovering with his mouse over
        Normal,      // visible, will respond, but the user is not doing anything with it
        Pushed       // visible, focus is, or not, and the user has clicked on it
    }
}
