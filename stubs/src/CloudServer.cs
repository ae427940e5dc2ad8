// Stand-in for the storage client's server object that an account opens (its settings, its buckets in the cloud
// storage stand-in).
using System.Collections.Generic;
using TorbeRo.Stubs;

public class CloudServer
{
    private readonly object m_settings;

    public CloudServer()
    {
    }

    public CloudServer(object settings)
    {
        m_settings = settings;
    }

    public virtual object GetSettings()
    {
        return m_settings;
    }

    public CloudBucket[] GetBuckets()
    {
        List<CloudBucket> buckets = new List<CloudBucket>();
        foreach (string name in CloudStore.ListBuckets())
        {
            buckets.Add(new CloudBucket(name));
        }
        return buckets.ToArray();
    }
}
