/*
 * Combo box that draws an image beside each item, keeping its own map from item to image index
 * alongside Items. Items added through its methods get an entry in the map. OnDrawItem looks each
 * item up there and draws the matching image from ItemImages, with the text after it. Items put
 * straight into Items are drawn with text only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class ImageComboBox : ComboBox
{
    /// <summary>
    /// Keys use the items' own equality, so equal items share one entry: adding a duplicate
    /// overwrites the image for both, and removing either drops it for both.
    /// </summary>
    readonly Dictionary<object, int> imageIndexes = new Dictionary<object, int>();
    const int TextOffset = 1;
	ImageList ImageList = new System.Windows.Forms.ImageList();

	/// <summary>
	/// Same field the drawing code reads as ImageList; assigning it does not repaint, so the change
	/// shows on the next draw.
	/// </summary>
	public ImageList ItemImages
	{
		get { return this.ImageList; }
		set { this.ImageList = value; }
	}


    public ImageComboBox()
    {
        // OnDrawItem is only called when the control is owner-drawn.
        DrawMode = DrawMode.OwnerDrawFixed;
    }
    public void AddItem(object item, int image)
    {
        if (imageIndexes.ContainsKey(item))
            imageIndexes[item] = image;
        else
            imageIndexes.Add(item, image);
        Items.Add(item);
    }

    /// <summary>
    /// Out-of-range indexes are ignored instead of reaching Items.
    /// </summary>
    public void RemoveItemAt(int index)
    {
        if (index < 0 || index > Items.Count - 1)
            return;
        imageIndexes.Remove(Items[index]);
        Items.RemoveAt(index);
    }

    /// <summary>
    /// The old item's entry is removed before the new one is recorded, so replacing an item with an
    /// equal one keeps the new image.
    /// </summary>
    public void ReplaceItem(int index, object item, int image)
    {
        imageIndexes.Remove(Items[index]);
        if (imageIndexes.ContainsKey(item))
            imageIndexes[item] = image;
        else
            imageIndexes.Add(item, image);
        Items[index] = item;
    }

    public void InsertItem(int index, object item, int image)
    {
        if (imageIndexes.ContainsKey(item))
            imageIndexes[item] = image;
        else
            imageIndexes.Add(item, image);
        Items.Insert(index, item);
    }
    public void ClearItems()
    {
        imageIndexes.Clear();
        Items.Clear();
    }

    /// <summary>
    /// Text always starts one pixel past the image width, whether or not an image was drawn, so all
    /// rows line up.
    /// </summary>
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        e.DrawBackground();
        e.DrawFocusRectangle();

        Brush foreBrush, backBrush;
        if (Enabled)
        {
            foreBrush = new SolidBrush(e.ForeColor);
            backBrush = new SolidBrush(e.BackColor);
        }
        else
        {
            foreBrush = new SolidBrush(SystemColors.InactiveCaption);
            backBrush = new SolidBrush(SystemColors.Control);
        }
        int img;
        using (foreBrush)
        using (backBrush)
        {
            // With no item at this index, the control's own Text is drawn as the caption.
            if (e.Index < 0)
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
                // Show caption
                e.Graphics.DrawString(Text, e.Font, foreBrush,
                    e.Bounds.Left + ImageList.ImageSize.Width + 1, e.Bounds.Top + 1);
            }
            else
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
                // Image indexes outside the image list, negative or too large, are skipped,
                // leaving just the text.
                if (imageIndexes.ContainsKey(Items[e.Index]))
                {
                    // Get the Image offset
                    img = imageIndexes[Items[e.Index]];
                    // Draw the image
                    if (ItemImages.Images.Count > img && img > -1)
                        ItemImages.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, img);
                    // Draw the text
                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, foreBrush,
                        e.Bounds.Left + ImageList.ImageSize.Width + 1, e.Bounds.Top + 1);
                }
                else
                {
                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, foreBrush,
                        e.Bounds.Left + ImageList.ImageSize.Width + 1, e.Bounds.Top + 1);
                }
            }
            // The base call raises DrawItem for any subscribers after the custom drawing.
            base.OnDrawItem(e);
        }
    }	
}
