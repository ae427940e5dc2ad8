/// <summary>
/// A pair of texts, such as an example command and what it does.
/// </summary>
public class KeyValue
{
    public KeyValue(string key, string value)
    {
        Key = key;
        Value = value;
    }

    public string Key { get; private set; }

    public string Value { get; private set; }
}
