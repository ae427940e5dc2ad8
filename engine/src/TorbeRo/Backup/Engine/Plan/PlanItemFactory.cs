namespace TorbeRo.Backup.Engine.Plan
{
    public static class PlanItemFactory
    {
        public static PlanItem Create(string path)
        {
            // The path is set as given, without checks; other members keep their defaults.
            return new PlanItem { Path = path };
        }
    }
}
