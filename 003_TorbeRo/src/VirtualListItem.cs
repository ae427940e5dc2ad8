using System.Windows.Forms;

/// <summary>
/// A row of a storage list: the item it shows (or fixed cells), its tree node, image and check state.
/// </summary>
public class VirtualListItem
{
    protected object data;
    protected BackupNodeBase folderNode;
    protected int imageIndex;
    private readonly string[] cells;
    /// <summary>
    /// -1 means the row shows no state image.
    /// </summary>
    private int stateImageIndex = -1;
    private bool selected;

    public VirtualListItem(object data)
    {
        // Rows built from data have no fixed cells, and subclasses supply them by overriding
        // GetSubItems.
        this.data = data;
    }

    public VirtualListItem(string[] cells, int imageIndex)
    {
        this.cells = cells;
        this.imageIndex = imageIndex;
    }

    protected object value { get { return data; } }
    public object Object { get { return data; } }
    public object GetValue() { return data; }
    public BackupNodeBase GetFolderNode() { return folderNode; }

    public virtual string[] GetSubItems() { return cells; }

    public virtual int GetImageIndex() { return imageIndex; }

    public virtual ListViewItem GetListViewItem()
    {
        // A new ListViewItem is built on each call, with the selection last given to SetSelected.
        return new ListViewItem(GetSubItems(), GetImageIndex()) { StateImageIndex = stateImageIndex, Selected = selected };
    }

    /// <summary>
    /// This does nothing here; subclasses that show a state image change it.
    /// </summary>
    public virtual void ToggleStateImage() { }

    public void SetSelected(bool value) { selected = value; }
    public int GetStateImageIndex() { return stateImageIndex; }
    public void SetStateImageIndex(int index) { stateImageIndex = index; }
}
