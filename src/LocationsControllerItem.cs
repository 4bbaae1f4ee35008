using System.Collections.Generic;

/// <summary>
/// One location of the world map as LocationsController last computed it.
/// </summary>
public class LocationsControllerItem
{
    public class Level
    {
        public int Number;
        /// <summary>
        /// Best stars the profile holds for the level, 0 while it is not passed.
        /// </summary>
        public int Stars;
        /// <summary>
        /// The level's location is open.
        /// </summary>
        public bool isOpened;
        /// <summary>
        /// The level has been passed, so it can be replayed and shows its stars.
        /// </summary>
        public bool isAvailable;
    }

    public bool IsOpened;
    public List<Level> Levels = new List<Level>();
}
