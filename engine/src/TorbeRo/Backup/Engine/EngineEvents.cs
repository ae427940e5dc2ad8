using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Events of the engine's configuration: raised when the settings change while a run goes on.
    /// </summary>
    public class EngineEvents
    {
        private static readonly EngineEvents instance = new EngineEvents();
        private EventHandler<ConfigChangedArgs> changed;

        public static EngineEvents GetInstance() { return instance; }

        public void AddConfigChangedHandler(EventHandler<ConfigChangedArgs> handler) { changed += handler; }

        public void RaiseChanged()
        {
            if (changed != null)
            {
                changed(this, new ConfigChangedArgs());
            }
        }
    }
}
