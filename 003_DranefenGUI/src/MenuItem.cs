/*
 * A clickable menu entry that can hold child entries and show them in a popup panel, forming a
 * cascading menu under a Menu control. OnParentChanged records the owning Menu, either directly or
 * through a parent entry, and styles the popup panel from it. Most appearance and behavior
 * properties then defer to that Menu or to the parent entry. Child entries added to an entry are
 * hidden and their window handles are recorded in ControlHandles. OpenMenu moves those children
 * onto the popup panel, stacks them, and places the panel on the top-level form according to the
 * Menu's layout style; CloseMenu hides the panel and returns each child, closing it recursively.
 * Mouse movement starts and stops the Menu's CloseTimer, and OnKeyUp moves focus between entries
 * with the arrow keys.
 */
namespace Dranefen.GUI
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Dranefen.GUI.Design;
    using Dranefen.GUI.Editors;

    /// <summary>
    /// A sealed button that acts as a single menu entry. It is kept out of the toolbox, so entries
    /// are added through the designer and the Items collection editor.
    /// </summary>
    [Designer(typeof(MenuItemDesigner))]
    [ToolboxItem(false)]
    public sealed class MenuItem : Button
    {
        #region Variables

        /// <summary>
        /// Owning Menu, assigned in OnParentChanged. It comes either from a Menu parent or from the
        /// parent entry's Menu, so it is null until the entry sits in a menu tree.
        /// </summary>
        Menu menu;
        /// <summary>
        /// The entry that contains this one; it is null for first-level entries placed directly on
        /// a Menu. It is only assigned, never cleared, so a child moved onto a popup panel keeps
        /// its link to the entry it belongs to.
        /// </summary>
        MenuItem parentMenu;
        /// <summary>
        /// Fallback values that are returned only while the entry has no Menu.
        /// </summary>
        ExpandedBoolean openOnHover = ExpandedBoolean.Default;
        int closeInterval = 500;
        /// <summary>
        /// Width given to every child in the popup panel. Zero or a negative value means the Menu's
        /// DefaultItemWidth is used instead.
        /// </summary>
        int itemsWidth;
        /// <summary>
        /// Own spacing values. They are used only when InheritSpacing is false, or when there is
        /// neither a parent entry nor a Menu to inherit from.
        /// </summary>
        bool inheritSpacing = true;
        int vSpacing;
        int bSpacing;
        int lSpacing;
        int rSpacing;
        /// <summary>
        /// Popup panel owned by this entry. Children are reparented into it while the menu is open
        /// and moved back on close.
        /// </summary>
        Panel menuPanel = new Panel();
        bool menuOpen;
        string shortcutKeyDisplay = String.Empty;
        /// <summary>
        /// Handles of the child entries, in the order they were first added. OpenMenu, CloseMenu,
        /// CloseSiblings and OnKeyUp walk this array instead of Controls, because children leave
        /// Controls while they sit on the open panel. Every handle is cast back to MenuItem, so
        /// children must be MenuItems.
        /// </summary>
        public IntPtr[] ControlHandles = new IntPtr[0];
        bool checkMargin;
        bool isChecked;
        EventHandler checkedChanged;
        bool checkOnClick;

        #endregion

        #region Constructor

        /// <summary>
        /// The popup panel uses a custom skin, so its look is set from the Menu in OnParentChanged
        /// rather than inherited.
        /// </summary>
        public MenuItem()
        {
            menuPanel.SkinType = SkinType.Custom;
        }

        #endregion

        #region Events

        #region Checked Event

        /// <summary>
        /// Occurs when the value of the MenuItem object's Checked property changes.
        /// </summary>
        public event EventHandler CheckedChanged
        {
            // The explicit accessors keep subscribers in checkedChanged. Removing the last
            // subscriber leaves the field null, so CheckedChangedHandler then raises nothing.
            add
            {
                if (checkedChanged != null)
                    checkedChanged = (EventHandler)Delegate.Combine(checkedChanged, value);
                else
                    checkedChanged = value;
            }
            remove
            {
                if (checkedChanged != null)
                    checkedChanged = (EventHandler)Delegate.Remove(checkedChanged, value);
            }
        }
        /// <summary>
        /// Raises CheckedChanged with the given sender. The Checked setter calls it only when the
        /// value actually changes.
        /// </summary>
        void CheckedChangedHandler(object sender, EventArgs e)
        {
            if (checkedChanged != null)
                checkedChanged(sender, e);
        }

        #endregion

        #endregion

        #region Properties

        #region Public Properties

        /// <summary>
        /// First-level entries (those with no parent entry) use the Menu's first-level skin, and
        /// nested entries use the Menu's item skin. Without a Menu, the base default applies.
        /// </summary>
        protected override string DefaultSkinPath
        {
            get
            {
                if (this.Menu != null)
                {
                    if (ParentMenuItem == null)
                        return this.Menu.FirstLevelDefaultSkinPath;

                    return this.Menu.MenuItemDefaultSkinPath;
                }

                return base.DefaultSkinPath;
            }
        }

        /// <summary>
        /// With InheritSpacing on, the value is taken from the parent entry's own SpacingVertical,
        /// which may itself inherit, and otherwise from the Menu's default. For example, a nested
        /// entry whose first-level parent has InheritSpacing off and vSpacing 4 returns 4. While
        /// inheriting, the setter stores a value that has no visible effect.
        /// </summary>
        [DefaultValue(0)]
        public int SpacingVertical
        {
            get
            {
                if (InheritSpacing)
                {
                    if (ParentMenuItem != null)
                        return ParentMenuItem.SpacingVertical;

                    if (this.Menu != null)
                        return this.Menu.DefaultSpacingVertical;
                }
                return vSpacing;
            }
            set
            {
                vSpacing = value;
            }
        }

        /// <summary>
        /// Resolved like SpacingVertical. OpenMenu adds this gap after every stacked child,
        /// including the last one.
        /// </summary>
        [DefaultValue(0)]
        public int SpacingBetween
        {
            get
            {
                if (InheritSpacing)
                {
                    if (ParentMenuItem != null)
                        return ParentMenuItem.SpacingBetween;

                    if (this.Menu != null)
                        return this.Menu.DefaultSpacingBetween;
                }
                return bSpacing;
            }
            set
            {
                bSpacing = value;
            }
        }

        /// <summary>
        /// Resolved like SpacingVertical. OpenMenu adds it to the horizontal offset of the popup
        /// panel.
        /// </summary>
        [DefaultValue(0)]
        public int SpacingLeft
        {
            get
            {
                if (InheritSpacing)
                {
                    if (ParentMenuItem != null)
                        return ParentMenuItem.SpacingLeft;

                    if (this.Menu != null)
                        return this.Menu.DefaultSpacingLeft;
                }
                return lSpacing;
            }
            set
            {
                lSpacing = value;
            }
        }

        /// <summary>
        /// Resolved like SpacingVertical. For nested panels, OpenMenu reads the parent entry's
        /// value rather than this entry's.
        /// </summary>
        [DefaultValue(0)]
        public int SpacingRight
        {
            get
            {
                if (InheritSpacing)
                {
                    if (ParentMenuItem != null)
                        return ParentMenuItem.SpacingRight;

                    if (this.Menu != null)
                        return this.Menu.DefaultSpacingRight;
                }
                return rSpacing;
            }
            set
            {
                rSpacing = value;
            }
        }

        /// <summary>
        /// Returns Controls directly, so adding an item runs OnControlAdded. While the menu is
        /// open, the children sit on the panel and do not appear here.
        /// </summary>
        [Editor(typeof(MenuItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Control.ControlCollection Items
        {
            get { return Controls; }
        }

        [Browsable(false)]
        public Menu Menu
        {
            get { return menu; }
        }

        [Browsable(false)]
        public MenuItem ParentMenuItem
        {
            get { return this.parentMenu; }
        }

        /// <summary>
        /// Read-only. When a Menu is present, its setting always wins, so opening on hover is
        /// configured per Menu.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(typeof(ExpandedBoolean), "True")]
        public ExpandedBoolean OpenOnHover
        {
            get
            {
                if (this.Menu != null)
                    return this.Menu.OpenOnHover;

                return openOnHover;
            }
        }

        /// <summary>
        /// Read-only and taken from the Menu when there is one; otherwise the 500 default applies.
        /// </summary>
        [Browsable(true)]
        public int CloseInterval
        {
            get
            {
                if (this.Menu != null)
                    return this.Menu.CloseInterval;

                return closeInterval;
            }
        }

        /// <summary>
        /// For example, with itemsWidth 0 and a Menu default of 120 this returns 120, and with
        /// itemsWidth 150 it returns 150. With no Menu and itemsWidth 0, it returns 0.
        /// </summary>
        [DefaultValue(100)]
        public int ItemsWidth
        {
            get
            {
                if (itemsWidth <= 0)
                    if (this.Menu != null)
                        return this.Menu.DefaultItemWidth;
                return itemsWidth;
            }
            set
            {
                itemsWidth = value;
            }
        }

        [DefaultValue(true)]
        public bool InheritSpacing
        {
            get { return inheritSpacing; }
            set { inheritSpacing = value; }
        }

        /// <summary>
        /// Only an entry whose Parent is a Menu, meaning a first-level entry, can keep a pushed
        /// state, and only if the Menu allows it. Entries on a popup panel always return false.
        /// </summary>
        [Browsable(false)]
        public override bool EnablePushState
        {
            get
            {
                if (Parent is Menu)
                    return this.Menu.AllowFirstLevelPushState;

                return false;
            }
        }

        /// <summary>
        /// With a Menu, the layout style decides the alignment: Right gives MiddleRight and every
        /// other style gives MiddleLeft. The stored value shows only when there is no Menu.
        /// </summary>
        public override ContentAlignment TextAlign
        {
            get
            {
                if (this.Menu != null)
                {
                    Menu.LayoutStyles style = this.Menu.ItemsLayoutStyle;
                    if (style == Menu.LayoutStyles.Right)
                    {
                        return ContentAlignment.MiddleRight;
                    }
                    else
                    {
                        return ContentAlignment.MiddleLeft;
                    }
                }

                return base.TextAlign;
            }
            set
            {
                base.TextAlign = value;
            }
        }

        /// <summary>
        /// Follows the same rule as TextAlign: the Right layout gives Far and every other style
        /// gives Near, so the image sits on the same side as the text.
        /// </summary>
        public override StringAlignment ImageAlignment
        {
            get
            {
                if (this.Menu != null)
                {
                    Menu.LayoutStyles style = this.Menu.ItemsLayoutStyle;
                    if (style == Menu.LayoutStyles.Right)
                    {
                        return StringAlignment.Far;
                    }
                    else
                    {
                        return StringAlignment.Near;
                    }
                }

                return base.ImageAlignment;
            }
            set
            {
                base.ImageAlignment = value;
            }
        }

        /// <summary>
        /// The entry is invalidated so that DrawText repaints the shortcut text on the side
        /// opposite the caption.
        /// </summary>
        [DefaultValue("")]
        public string ShortcutKeyDisplayString
        {
            get { return shortcutKeyDisplay; }
            set
            {
                shortcutKeyDisplay = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Effects follow the Menu. Without one, Default is returned.
        /// </summary>
        [Browsable(false)]
        public override ExpandedBoolean EffectsEnabled
        {
            get
            {
                if (this.Menu != null)
                    return this.Menu.EffectsEnabled;

                return ExpandedBoolean.Default;
            }
        }

        /// <summary>
        /// The Menu's color is used only when the color type is Inherit and a Menu exists.
        /// </summary>
        public override Color BaseColor
        {
            get 
            {
                if (BaseColorType == SkinType.Inherit && this.Menu != null)
                    return this.Menu.BaseColor;

                return base.BaseColor; 
            }
            set
            {
                base.BaseColor = value;
            }
        }

        /// <summary>
        /// Uses the same BaseColorType test as BaseColor, so inheriting the base color also
        /// inherits the Menu's text color.
        /// </summary>
        public override Color ForeColor
        {
            get 
            {
                if (BaseColorType == SkinType.Inherit && this.Menu != null)
                    return this.Menu.ForeColor;

                return base.ForeColor; 
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// True from the end of OpenMenu until CloseMenu runs.
        /// </summary>
        public bool MenuOpen
        {
            get { return menuOpen; }
        }

        /// <summary>
        /// This flag affects the children rather than this entry. Each child's DrawText and
        /// DrawImage check the parent's flag and reserve room for a check box image.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowCheckMargin
        {
            get { return checkMargin; }
            set { checkMargin = value; }
        }

        /// <summary>
        /// Setting the current value again neither repaints nor raises CheckedChanged.
        /// </summary>
        [DefaultValue(false)]
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    this.Invalidate();

                    CheckedChangedHandler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// OnMouseClick toggles Checked after its open or close handling, so on a leaf entry the
        /// toggle happens after the whole menu is closed.
        /// </summary>
        [DefaultValue(false)]
        public bool CheckOnClick
        {
            get { return checkOnClick; }
            set { checkOnClick = value; }
        }

        #endregion

        #endregion

        #region Methods

        #region Protected Methods

        /// <summary>
        /// When OpenMenu or CloseMenu moves the entry onto a panel or back, neither branch matches.
        /// The Menu and parent links found earlier are therefore kept. The panel copies the Menu's
        /// BaseColor at this moment, so a later change on the Menu does not reach it through this
        /// method.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            if (this.Parent is Menu)
            {
                menu = (Menu)Parent;
                if (menuPanel != null)
                {
                    menuPanel.SkinPath = this.Menu.PanelDefaultSkinPath;
                    menuPanel.BaseColorType = SkinType.Custom;
                    menuPanel.BaseColor = this.Menu.BaseColor;
                }
            }
            else if (this.Parent is MenuItem)
            {
                parentMenu = (MenuItem)Parent;
                // If the parent entry is not yet in a Menu, this stays null until the entry is
                // reparented again.
                menu = parentMenu.Menu;
                if (menuPanel != null)
                {
                    if (this.Menu != null)
                    {
                        menuPanel.SkinPath = this.Menu.PanelDefaultSkinPath;
                        menuPanel.BaseColorType = SkinType.Custom;
                        menuPanel.BaseColor = this.Menu.BaseColor;
                    }
                }
            }

            // TextAlign now reads the Menu's layout style, so the alignment and text format are
            // reapplied for the new parent.
            ApplyTextAlign(this.TextAlign, TextFormat);
            SetTextFormatFlags();

            base.OnParentChanged(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Children stay hidden until OpenMenu places them on the panel. The pointer entering a
            // child stops the Menu's CloseTimer and leaving it starts the timer, so moving between
            // entries keeps the timer idle.
            e.Control.Visible = false;
            e.Control.Click += delegate(object sender, EventArgs ea)
            {
            };
            e.Control.MouseEnter += delegate
            {
                ParentMenuItemMouseLeft();
            };
            e.Control.MouseLeave += new EventHandler(ParentMenuItemMouseEnter);

            // Handles are not recorded at design time; OnPaint and DrawText count Controls instead
            // there. The duplicate check matters because CloseMenu adds each child back to this
            // entry, which runs this method again for a handle that is already recorded. Reading
            // Handle creates the child's window if it does not exist yet.
            if (!DesignMode)
            {
                bool foundHandle = false;
                foreach (IntPtr handle in ControlHandles)
                {
                    if (e.Control.Handle == handle)
                        foundHandle = true;
                }
                if (!foundHandle)
                {
                    Array.Resize(ref ControlHandles, ControlHandles.Length + 1);
                    ControlHandles[ControlHandles.Length - 1] = e.Control.Handle;
                }
            }

            this.Invalidate();

            base.OnControlAdded(e);
        }

        /// <summary>
        /// Leaving the entry starts the Menu's CloseTimer, and entering it stops the timer.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            ParentMenuItemMouseEnter();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            ParentMenuItemMouseLeft();

            // Only True opens the menu on hover; Default and other values leave opening to a click
            // or a key.
            if (OpenOnHover == ExpandedBoolean.True)
                OpenMenu();

            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Only the left button acts. A first-level entry toggles its panel. A nested entry with
        /// children only opens, never closes. A nested entry without children closes every open
        /// panel of the Menu.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (this.IsMouseDown)
                return;

            if (e.Button == MouseButtons.Left)
            {
                if (ParentMenuItem == null)
                {
                    if (!MenuOpen)
                        OpenMenu();
                    else
                        CloseMenu();
                }
                else
                {
                    if (ControlHandles.Length > 0)
                    {
                        if (!MenuOpen)
                            OpenMenu();
                    }
                    else
                    {
                        this.Menu.CloseMenuItems();
                    }
                }

                if (CheckOnClick)
                    Checked = !Checked;
            }
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Repaints after a child leaves Controls, including when OpenMenu moves the child onto the
        /// popup panel.
        /// </summary>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            this.Invalidate();

            base.OnControlRemoved(e);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Measures the borders of the panel and the entry, closes competing menus, and computes
        /// the panel position for the layout style. It then stacks the children in the panel and
        /// sizes the panel to them. Requires a Menu and a top-level control, which are both
        /// dereferenced without checks.
        /// </summary>
        public void OpenMenu()
        {
            int itemsHeight = 0;

            int menuPanelInnerTop = 0;
            int menuPanelInnerLeft = 0;
            int menuPanelInnerBottom = 0;
            int menuPanelInnerRight = 0;

            int itemOuterTop = 0;
            int itemOuterLeft = 0;
            int itemOuterBottom = 0;

            int panelWidth;
            int panelHeight;
            int panelLeft = 0;
            int panelTop = 0;

            Rectangle menuPanelInnerBounds = menuPanel.GetClientRectangle();
            Rectangle itemOuterBounds = this.GetClientRectangle();

            menuPanelInnerTop = menuPanelInnerBounds.Top;
            menuPanelInnerLeft = menuPanelInnerBounds.Left;
            // Border thicknesses are derived from the client rectangle. For example, a 100 by 50
            // panel with client area (2, 3, 96, 44) gives top 3, left 2, bottom 50 - 47 = 3 and
            // right 100 - 98 = 2.
            menuPanelInnerBottom = menuPanel.Height - menuPanelInnerBounds.Bottom;
            menuPanelInnerRight = menuPanel.Width - menuPanelInnerBounds.Right;

            itemOuterTop = itemOuterBounds.Top;
            itemOuterLeft = itemOuterBounds.Left;
            itemOuterBottom = this.Height - itemOuterBounds.Bottom;

            // Converts the entry's bounds into client coordinates of the top-level control, where
            // the panel will live. For example, an entry at screen (300, 220) on a form whose
            // client origin is at (200, 150) gets the rectangle origin (100, 70).
            Point location = this.PointToScreen(Point.Empty);
            Point formLocation = this.TopLevelControl.PointToScreen(Point.Empty);
            Rectangle locationRect = new Rectangle(new Point(location.X - formLocation.X, location.Y - formLocation.Y), this.Size);

            // A first-level entry closes all open menus of the Menu. A nested entry closes only
            // its siblings, which keeps its own ancestors open.
            if (Parent is Menu)
                this.Menu.CloseMenuItems();
            else
                CloseSiblings(this);

            Menu.LayoutStyles layout = this.Menu.ItemsLayoutStyle;

            // Nested entries sit on their parent's panel, so Parent.Top plus this.Top aligns the
            // new panel with this entry. Every style except Right opens the panel to the right of
            // the parent panel. Right opens it to the left by subtracting its full width, which is
            // the borders plus ItemsWidth. First-level panels open below, beside or above the
            // entry, separated by the Menu's GroupSpacing.
            switch (layout)
            {
                case Menu.LayoutStyles.Top:
                    if (ParentMenuItem != null)
                    {
                        panelTop = Parent.Top + this.Top + SpacingVertical;
                        panelLeft = Parent.Right + SpacingLeft + ParentMenuItem.SpacingRight;
                    }
                    else
                    {
                        panelTop = locationRect.Bottom + Menu.GroupSpacing;
                        panelLeft = locationRect.Left + SpacingLeft - menuPanelInnerLeft - itemOuterLeft;
                    }
                    break;
                case Menu.LayoutStyles.Left:
                    if (ParentMenuItem != null)
                    {
                        panelTop = Parent.Top + this.Top + SpacingVertical;
                        panelLeft = Parent.Right + SpacingLeft + ParentMenuItem.SpacingRight;
                    }
                    else
                    {
                        panelTop = locationRect.Top - menuPanelInnerTop + SpacingVertical - itemOuterTop;
                        panelLeft = locationRect.Right + Menu.GroupSpacing + SpacingLeft;
                    }
                    break;
                case Menu.LayoutStyles.Right:
                    if (ParentMenuItem != null)
                    {
                        panelTop = Parent.Top + this.Top + SpacingVertical;
                        panelLeft = Parent.Left - menuPanelInnerLeft - menuPanelInnerRight - ItemsWidth - ParentMenuItem.SpacingLeft - SpacingRight;
                    }
                    else
                    {
                        panelTop = locationRect.Top - menuPanelInnerTop + SpacingVertical - itemOuterTop;
                        panelLeft = locationRect.Left - itemOuterLeft - menuPanelInnerLeft - menuPanelInnerRight - ItemsWidth - SpacingLeft - Menu.GroupSpacing;
                    }
                    break;
                case Menu.LayoutStyles.Bottom:
                    if (ParentMenuItem != null)
                    {
                        panelTop = Parent.Top + this.Top + SpacingVertical;
                        panelLeft = Parent.Right + SpacingLeft + ParentMenuItem.SpacingRight;
                    }
                    else
                    {
                        // For the Bottom style the panel is first placed above the entry by the
                        // borders and GroupSpacing; its stacked height is subtracted after the
                        // children are laid out.
                        panelTop = locationRect.Top - Menu.GroupSpacing - menuPanelInnerTop - menuPanelInnerBottom - itemOuterTop - itemOuterBottom;
                        panelLeft = locationRect.Left + SpacingLeft - itemOuterLeft;
                    }
                    break;
            }

            // With children present, the panel is attached to the top-level control and
            // positioned. panelTop is then reused as the running vertical offset for stacking the
            // children.
            if (ControlHandles.Length > 0)
            {
                menuPanel.Parent = this.TopLevelControl;
                menuPanel.Location = new Point(panelLeft, panelTop);
                menuPanel.BringToFront();

                panelTop = 0;
            }
            // Each child gets this entry's height and ItemsWidth, and moving it onto the panel
            // removes it from Controls. For example, three children 24 high with SpacingBetween 2
            // land at tops 0, 26 and 52, leaving panelTop at 78.
            for (int i = 0; i < ControlHandles.Length; i++)
            {
                MenuItem menuItem = ((MenuItem)Control.FromHandle(ControlHandles[i]));
                menuItem.Location = new Point(0, panelTop);
                menuItem.Height = this.Height;
                panelTop += (menuItem.Height + SpacingBetween);
                menuItem.Width = ItemsWidth;
                menuItem.Parent = menuPanel;
                menuItem.BringToFront();
                menuItem.Visible = true;
            }

            // The client height is the stacked offset, including the trailing gap after the last
            // child. In the example above, with itemOuterTop 0, the panel client area is
            // ItemsWidth by 78.
            menuPanel.SetClientSize(new Size(ItemsWidth, Math.Abs(panelTop - itemOuterTop)));
            // A first-level Bottom panel is raised by its stacked height so that it ends above the
            // entry instead of starting there.
            if (ParentMenuItem == null && layout == Menu.LayoutStyles.Bottom)
                menuPanel.Top -= panelTop;
            menuPanel.Visible = true;
            menuOpen = true;
        }

        /// <summary>
        /// Hides and detaches the panel. Each child closes its own submenu first and is then put
        /// back into this entry's Controls, which runs OnControlAdded and hides it again.
        /// </summary>
        public void CloseMenu()
        {
            menuPanel.Visible = false;
            menuPanel.Parent = null;
            for (int i = 0; i < ControlHandles.Length; i++)
            {
                MenuItem menuItem = ((MenuItem)Control.FromHandle(ControlHandles[i]));
                menuItem.CloseMenu();
                menuItem.Parent = this;
            }
            menuOpen = false;
        }

        /// <summary>
        /// Closes every child of the parent entry, including this one. For a first-level entry, the
        /// Menu handles the closing instead.
        /// </summary>
        public void CloseSiblings()
        {
            if (ParentMenuItem != null)
            {
                foreach (IntPtr ctrlPtr in ParentMenuItem.ControlHandles)
                {
                    ((MenuItem)Control.FromHandle(ctrlPtr)).CloseMenu();
                }
            }
            else
            {
                this.Menu.CloseMenuItems(this);
            }
        }

        /// <summary>
        /// Same as the overload above, except that the entry whose handle matches openMenuItem is
        /// left open. OpenMenu passes this entry here.
        /// </summary>
        public void CloseSiblings(MenuItem openMenuItem)
        {
            if (ParentMenuItem != null)
            {
                foreach (IntPtr ctrlPtr in ParentMenuItem.ControlHandles)
                {
                    if (ctrlPtr != openMenuItem.Handle)
                        ((MenuItem)Control.FromHandle(ctrlPtr)).CloseMenu();
                }
            }
            else
            {
                this.Menu.CloseMenuItems(this);
            }
        }

        /// <summary>
        /// Starts the Menu's CloseTimer. It does nothing when the entry has no Menu yet.
        /// </summary>
        void ParentMenuItemMouseEnter()
        {
            if (menu != null)
                menu.CloseTimer.Start();
        }

        /// <summary>
        /// EventHandler-shaped overload so it can be attached to a child's MouseLeave.
        /// </summary>
        void ParentMenuItemMouseEnter(object sender, EventArgs e)
        {
            ParentMenuItemMouseEnter();
        }

        /// <summary>
        /// Stops the Menu's CloseTimer, which keeps open menus in place while the pointer is over
        /// an entry.
        /// </summary>
        void ParentMenuItemMouseLeft()
        {
            if (menu != null)
                menu.CloseTimer.Stop();
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Draws an expand arrow only on entries that have children. Top and Bottom bars use down
        /// or up arrows on first-level entries and right arrows below them. Left uses right arrows,
        /// and Right uses left arrows. The arrow is centred vertically; for example, in a 120 by 24
        /// client area an 8 by 8 arrow lands at (112, 8).
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            int controlCount = ControlHandles.Length;
            if (DesignMode)
                controlCount = this.Controls.Count;

            if (this.Menu != null && controlCount > 0)
            {
                Bitmap expandImg;

                Menu.LayoutStyles layout = this.Menu.ItemsLayoutStyle;
                switch (layout)
                {
                    case Menu.LayoutStyles.Top:
                        if (Parent is Menu)
                            expandImg = this.Menu.Arrows.Down;
                        else
                            expandImg = this.Menu.Arrows.Right;
                        break;
                    case Menu.LayoutStyles.Bottom:
                        if (Parent is Menu)
                            expandImg = this.Menu.Arrows.Up;
                        else
                            expandImg = this.Menu.Arrows.Right;
                        break;
                    case Menu.LayoutStyles.Left:
                        expandImg = this.Menu.Arrows.Right;
                        break;
                    default:
                        expandImg = this.Menu.Arrows.Left;
                        break;
                }

                switch (this.Menu.ItemsLayoutStyle)
                {
                    case Menu.LayoutStyles.Top:
                    case Menu.LayoutStyles.Bottom:
                    case Menu.LayoutStyles.Left:
                        if (this.Enabled)
                            pevent.Graphics.DrawImageUnscaled(expandImg, new Point(this.ClientSize.Width - expandImg.Width,
                                                                              (this.ClientSize.Height - expandImg.Height) / 2));
                        else
                        {
                            // Matrix33 scales alpha, so a disabled entry draws its arrow at half
                            // opacity.
                            ImageAttributes attribut = new ImageAttributes();
                            ColorMatrix trans = new ColorMatrix();
                            trans.Matrix33 = 0.5f;
                            attribut.SetColorMatrix(trans, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                            pevent.Graphics.DrawImage(expandImg,
                                new Rectangle(new Point(this.ClientSize.Width - expandImg.Width,
                                                (this.ClientSize.Height - expandImg.Height) / 2), expandImg.Size),
                                                0, 0, expandImg.Width, expandImg.Height, GraphicsUnit.Pixel, attribut);
                        }
                        break;
                    default:
                        // In the Right layout the arrow sits at the left edge, matching the panels
                        // that open to the left.
                        if (this.Enabled)
                            pevent.Graphics.DrawImageUnscaled(expandImg, new Point(0, (this.ClientSize.Height - expandImg.Height) / 2));
                        else
                        {
                            ImageAttributes attribut = new ImageAttributes();
                            ColorMatrix trans = new ColorMatrix();
                            trans.Matrix33 = 0.5f;
                            attribut.SetColorMatrix(trans, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                            pevent.Graphics.DrawImage(expandImg,
                                new Rectangle(new Point(0, (this.ClientSize.Height - expandImg.Height) / 2), expandImg.Size),
                                0, 0, expandImg.Width, expandImg.Height, GraphicsUnit.Pixel, attribut);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Narrows the text rectangle by the arrow width so that the caption and arrow do not
        /// overlap; in the Right layout it also shifts the caption right. It draws the shortcut
        /// text and the optional check box before drawing the caption.
        /// </summary>
        protected override void DrawText(string text, PaintEventArgs pevent, Rectangle location, Color textColor, Font font)
        {
            if (this.Menu != null)
            {
                int controlCount = ControlHandles.Length;
                if (DesignMode)
                    controlCount = this.Controls.Count;
                if (controlCount > 0)
                {
                    Menu.LayoutStyles layout = this.Menu.ItemsLayoutStyle;
                    switch (layout)
                    {
                        case Menu.LayoutStyles.Top:
                            location.Width -= this.Menu.Arrows.Down.Width;
                            break;
                        case Menu.LayoutStyles.Bottom:
                            location.Width -= this.Menu.Arrows.Up.Width;
                            break;
                        case Menu.LayoutStyles.Left:
                            location.Width -= this.Menu.Arrows.Right.Width;
                            break;
                        default:
                            location.X += this.Menu.Arrows.Left.Width;
                            location.Width -= this.Menu.Arrows.Left.Width;
                            break;
                    }
                }

                // The shortcut uses the mirrored horizontal alignment within the same rectangle:
                // Near becomes Far, Far becomes Near, and Center stays. A left-aligned caption
                // therefore gets its shortcut at the right edge. It is drawn with ForeColor and
                // Font rather than the passed colour and font.
                if (!String.IsNullOrEmpty(shortcutKeyDisplay))
                {
                    StringFormat format = new StringFormat(this.TextFormat);

                    switch (this.TextFormat.Alignment)
                    {
                        case StringAlignment.Center:
                            format.Alignment = StringAlignment.Center;
                            break;
                        case StringAlignment.Far:
                            format.Alignment = StringAlignment.Near;
                            break;
                        case StringAlignment.Near:
                            format.Alignment = StringAlignment.Far;
                            break;
                    }
                    base.DrawText(shortcutKeyDisplay, pevent, location, this.ForeColor, this.Font, format);
                }

                // When the parent entry shows a check margin, the checked or unchecked image is
                // drawn at the left edge, centred vertically. The caption is then moved right by
                // the image width. The shortcut was already placed before this shift.
                if (this.ParentMenuItem != null && this.ParentMenuItem.ShowCheckMargin)
                {
                    Bitmap checkSymbol;
                    if (Checked)
                        checkSymbol = this.Menu.CheckBoxes.Checked;
                    else
                        checkSymbol = this.Menu.CheckBoxes.Unchecked;

                    location.Width -= checkSymbol.Width;
                    location.X += checkSymbol.Width;

                    pevent.Graphics.DrawImageUnscaled(checkSymbol, new Point(0, (this.ClientRectangle.Height - checkSymbol.Height) / 2));
                }
            }

            base.DrawText(text, pevent, location, textColor, font);
        }

        /// <summary>
        /// The passed offset is not used. The image starts at the origin and shifts right by the
        /// check image width when the parent entry shows a check margin, so it lines up with the
        /// shifted caption.
        /// </summary>
        protected override void DrawImage(PaintEventArgs pevent, Point imageOffset)
        {
            Point point = Point.Empty;

            if (this.ParentMenuItem != null)
            {
                if (this.ParentMenuItem.ShowCheckMargin)
                {
                    Bitmap checkSymbol;
                    if (Checked)
                        checkSymbol = this.Menu.CheckBoxes.Checked;
                    else
                        checkSymbol = this.Menu.CheckBoxes.Unchecked;

                    point.X += checkSymbol.Width;
                }
            }

            base.DrawImage(pevent, point);
        }

        /// <summary>
        /// Handles arrow-key navigation for nested entries and first-level entries; keys are
        /// handled on release.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (ParentMenuItem != null)
            {
                // Position among the parent's children. If the handle is not found, the index is
                // -1, so the "next" key focuses the first child.
                int index = Array.IndexOf(ParentMenuItem.ControlHandles, this.Handle);

                // Because && binds tighter than ||, this reads as Up in the Top, Left or Right
                // layouts, or Down in the Bottom layout. It moves focus to the previous sibling;
                // at the first sibling, it closes a first-level parent's panel and focuses that
                // parent. There is no wrap-around.
                if ((this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Top ||
                    this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Left ||
                    this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Right) &&
                    e.KeyCode == Keys.Up ||
                    (this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Bottom &&
                    e.KeyCode == Keys.Down))
                {
                    if (index - 1 >= 0)
                    {
                        MenuItem menuItem = (MenuItem)Control.FromHandle(ParentMenuItem.ControlHandles[index - 1]);
                        menuItem.Focus();
                    }
                    else if (ParentMenuItem.Parent is Menu)
                    {
                        ParentMenuItem.CloseMenu();
                        ParentMenuItem.Focus();
                    }
                }

                // The opposite key moves focus to the next sibling. At the last sibling, nothing
                // happens.
                if ((this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Top ||
                    this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Left ||
                    this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Right) &&
                    e.KeyCode == Keys.Down ||
                    (this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Bottom &&
                    e.KeyCode == Keys.Up))
                {
                    if (index + 1 < ParentMenuItem.ControlHandles.Length)
                    {
                        MenuItem menuItem = (MenuItem)Control.FromHandle(ParentMenuItem.ControlHandles[index + 1]);
                        menuItem.Focus();
                    }
                }

                // The key pointing away from the parent panel opens this entry's submenu, and the
                // key pointing back closes the parent's panel and returns focus to the parent.
                // Which key is which depends on whether the layout is Right.
                switch (e.KeyCode)
                {
                    case Keys.Left:
                        if (this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Right)
                            OpenMenu();
                        else
                        {
                            ParentMenuItem.CloseMenu();
                            ParentMenuItem.Focus();
                        }
                        break;
                    case Keys.Right:
                        if (this.Menu.ItemsLayoutStyle != Menu.LayoutStyles.Right)
                            OpenMenu();
                        else
                        {
                            ParentMenuItem.CloseMenu();
                            ParentMenuItem.Focus();
                        }
                        break;
                }
            }
            else if (this.Parent is Menu)
            {
                // On a horizontal bar, Left and Right move focus between tab-stop entries of the
                // Menu without wrapping, and the key pointing toward the panel opens it. On a
                // vertical bar, Up and Down move focus the same way, and the key pointing toward
                // the panel opens it.
                if (this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Bottom ||
                    this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Top)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Left:
                            this.Menu.SelectNextControl(this, false, true, false, false);
                            break;
                        case Keys.Right:
                            this.Menu.SelectNextControl(this, true, true, false, false);
                            break;
                        case Keys.Down:
                            if (this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Top)
                                OpenMenu();
                            break;
                        case Keys.Up:
                            if (this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Bottom)
                                OpenMenu();
                            break;
                    }
                }
                else
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Up:
                            this.Menu.SelectNextControl(this, false, true, false, false);
                            break;
                        case Keys.Down:
                            this.Menu.SelectNextControl(this, true, true, false, false);
                            break;
                        case Keys.Left:
                            if (this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Right)
                                OpenMenu();
                            break;
                        case Keys.Right:
                            if (this.Menu.ItemsLayoutStyle == Menu.LayoutStyles.Left)
                                OpenMenu();
                            break;
                    }
                }
            }

            base.OnKeyUp(e);
        }

        /// <summary>
        /// When first-level push state is allowed, releasing an entry clears the pushed state of
        /// every other entry of the Menu and marks this one pushed, so at most one stays pushed.
        /// Each element of menu.Items is cast to MenuItem by the foreach. Entries without push
        /// state keep the base release behavior.
        /// </summary>
        protected override void ButtonReleased()
        {
            if (this.EnablePushState)
            {
                foreach (MenuItem item in menu.Items)
                {
                    if (item == this)
                        continue;

                    item.currentState = ControlStates.Normal;
                    item.Pushed = false;
                    item.Invalidate();
                }

                currentState = ControlStates.Pushed;
                Pushed = true;
            }
            else
                base.ButtonReleased();
        }

        #endregion

        #endregion
    }
}
