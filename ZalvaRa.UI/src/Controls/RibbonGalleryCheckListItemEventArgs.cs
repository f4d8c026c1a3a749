/*
 * Event data for a gallery check-list item: the item object and a state flag, both fixed at
 * construction; Cancel comes from CancelEventArgs.
 */
using System.ComponentModel;

namespace ZalvaRa.UI.Controls
{
    public class RibbonGalleryCheckListItemEventArgs : CancelEventArgs
    {
        private readonly object id;
        private readonly bool state;

        public RibbonGalleryCheckListItemEventArgs(object obj, bool state)
        {
            this.id = obj;
            this.state = state;
        }

        public object GetItemId()
        {
            return id;
        }

        public bool GetItemState()
        {
            return state;
        }
    }
}
