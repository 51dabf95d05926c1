using System;


namespace Syncfusion.Windows.Forms.Tools.XPMenus {
    /// <summary>
    /// Determines how the items on the sub menu of a menu item or on the main menu are placed in the XP Menu.
    /// </summary>
    [ Serializable]
    [ Syncfusion.Documentation.DocumentationExcludeAttribute]

    public enum UpdateType {
        /// <summary>
        /// Insert a menu Item before the specified menu item
        /// </summary>
        InsertBefore,

        /// <summary>
        /// Insert a menu Item after the specified menu item
        /// </summary>
        InsertAfter,

        /// <summary>
        /// Remove a specified item
        /// </summary>
        Remove,

        /// <summary>
        /// Change the parent item for the current menu item, removing it's old parent.
        /// </summary>
        CustomParentItem,

        /// <summary>
        /// Changes the paint style for a specified menu item
        /// </summary>
        ModifiedPaintStyle,

        /// <summary>
        /// Changes the grouping for a specified menu item
        /// </summary>
        ModifiedGrouping,

        /// <summary>
        /// Change the text for a specified menu item
        /// </summary>
        ModifiedText,
        
        /// <summary>
        /// Representing RecentlyUsedItemClicked
        /// </summary>
        RecentlyUsedItemClicked,

        /// <summary>
        /// whether the custom mdi bar is added
        /// </summary>
        CustomBarAdded,

        /// <summary>
        /// Specifies whether to use partial menu or expandable menu
        /// </summary>
        UsePartialMenus,

        /// <summary>
        /// Specifies whether to use large images or not
        /// </summary>
        LargeIcons,
    }
}
