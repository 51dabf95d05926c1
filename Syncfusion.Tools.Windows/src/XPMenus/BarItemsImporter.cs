/*
 * Moves bar items, images and bars from one repository into another. ImportItems groups the source
 * items by category name and appends the source images after the destination's images. It then
 * gives each item a destination category, a unique ID and a shifted image index. Bars are merged
 * into the destination's main menu or a same-named bar, or else added, and the source bar list is
 * cleared at the end.
 */
using System;
using System.Collections;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    /// <summary>
    /// Helper class that imports BarItems from one IBarItemsRepository to another
    /// </summary>
    public class BarItemsImporter
    {
        protected string miscCategoryRootName = SR.GetString("ShortMiscelaneousText");
        public BarItemsImporter()
		{
			
		}
		public virtual void ImportItems(IBarItemsRepository source, IBarItemsRepository destination)
		{
            Hashtable sourceCats = new Hashtable();
            string key;
            ArrayList list;
            //Sort the items in the categories
            foreach(BarItem item in source.Items)
            {
                key = (string)source.Categories[item.CategoryIndex];
                list = sourceCats[key] as ArrayList;
                if(list == null)
                {
                    list = new ArrayList();
                    sourceCats[key] = list;
                }
                list.Add(item);
            }
            string id;            
            // The offset is the destination's image count before the source images are appended.
            // For example, with 5 existing images, source image 2 becomes index 7.
            int i = 0;
            if(destination.ImageList != null)
                i = destination.ImageList.Images.Count;
            if(source.ImageList != null && destination.ImageList != null)
                foreach(System.Drawing.Image image in source.ImageList.Images)
                    destination.ImageList.Images.Add(image, source.ImageList.TransparentColor);
            if(source.LargeImageList != null && destination.LargeImageList != null)
                foreach(System.Drawing.Image image in source.LargeImageList.Images)
                    destination.LargeImageList.Images.Add(image, source.LargeImageList.TransparentColor);
            foreach(string cat in sourceCats.Keys)
            {
                int destCatIndex = GetDestinationCategoryIndex(destination, cat);
                list = sourceCats[cat] as ArrayList;
                foreach(BarItem item in list)
                {
                    id = item.ID;
                    // The item is checked against the destination with no owning item. While its
                    // ID is rejected, IDGenerator derives the next candidate from it.
                    while(!destination.Items.IsValidItemID(null, id))
                        id = IDGenerator.GetNextID(id);
                    // The same item instance is added to the destination, not a copy, after it is
                    // detached from its manager.
                    item.Manager = null;
                    item.CategoryIndex = destCatIndex;
                    item.ID = id;
                    // An index of -1 means the item has no image and is left unchanged.
                    if(item.ImageIndex != -1)
                        item.ImageIndex += i;
                    destination.Items.Add(item);
                }
                    
            }
            bool mainMenuAssigned = false;
            //Now bars
            Bar newBar, oldBar;
            foreach(Bar bar in source.Bars)
            {
                // Only the first source bar with the main-menu style is merged into the
                // destination's main menu. If the destination has none, that bar falls through to
                // name matching like any other bar.
                if(!mainMenuAssigned && ((bar.BarStyle & BarStyle.MainMenu) > 0))
				{
                    mainMenuAssigned = true;
					newBar = GetMainMenu(destination);
                    if(newBar != null)
                    {
                        newBar.MergeItems(bar);
                        continue;
                    }
				}
                oldBar = GetBarFromName(bar.BarName, destination);
                if(oldBar != null)
                    oldBar.MergeItems(bar);
                else
                    destination.Bars.Add(bar);
            }
            // Source items are not removed, only the source bars.
            source.Bars.Clear();
		}
		
        protected virtual Bar GetBarFromName(string barName, IBarItemsRepository repository)
		{
			foreach(Bar bar in repository.Bars)
				if(bar.BarName == barName)
					return bar;
			return null;
		}
        protected virtual Bar GetMainMenu(IBarItemsRepository repository)
		{
			foreach(Bar bar in repository.Bars)
				if((bar.BarStyle & BarStyle.MainMenu) > 0)
					return bar;
			return null;
		}
        /// <summary>
        /// Compares names case-insensitively and returns the 0-based position of the first match,
        /// so "File" matches "file". With no match, the category is appended and its new last index
        /// is returned.
        /// </summary>
        protected virtual int GetDestinationCategoryIndex(IBarItemsRepository destination, string category)
		{
			int cindex = -1;
			string lcat = category.ToLower();
			foreach(string stuff in destination.Categories)
			{
				cindex++;
				string lthis = stuff.ToLower();
				if(lcat == lthis)
					return cindex;
			}
            destination.Categories.Add(category);
			return destination.Categories.Count - 1;
		}
    }
}
