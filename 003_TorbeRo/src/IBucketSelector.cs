/*
 * Exposes a chosen bucket's name and region and a flag for using one's own bucket, and shows a
 * bucket dialog owned by a given window.
 */
using System.Windows.Forms;

public interface IBucketSelector
{
    bool OwnBucketSelected { get; set; }

    string BucketName { get; }

    string BucketRegion { get; }

    DialogResult ShowBucketDialog(IWin32Window owner);
}
