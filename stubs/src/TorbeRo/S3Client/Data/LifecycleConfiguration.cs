// Stand-in for the S3 client's lifecycle configuration of a bucket (kept by TorbeRo.Stubs.CloudStore).
using System.Collections.Generic;

namespace TorbeRo.S3Client.Data
{
    public class LifecycleConfiguration
    {
        /// <summary>A field, because callers pass it by reference.</summary>
        public List<LifecycleRule> Rules = new List<LifecycleRule>();

        public LifecycleConfiguration DeepClone()
        {
            LifecycleConfiguration clone = new LifecycleConfiguration();
            foreach (LifecycleRule rule in Rules)
            {
                LifecycleRule copy = new LifecycleRule();
                copy.Enabled = rule.Enabled;
                copy.Prefix = rule.Prefix;
                copy.Transition = rule.Transition == null ? null : new LifecycleTransition(rule.Transition.Days ?? 0, rule.Transition.Date);
                clone.Rules.Add(copy);
            }
            return clone;
        }
    }
}
