/// <summary>
/// Texts of the import job of a plan.
/// </summary>
public static class ImportJobHelper
{
    /// <summary>
    /// Shown when the import service has finished the job, with a link to say not all files arrived.
    /// </summary>
    public static string GetCheckStatusText()
    {
        return "The import job is complete. Not all files copied?";
    }
}
