namespace Offworld.GameCore
{
#region MissionInfo
    /// <summary>
    /// What a unit is doing: its mission and the mission's data (the target tile's ID).
    /// </summary>
    public class MissionInfo
    {
        public MissionType meMission = MissionType.NONE;
        public int miData = -1;
    }
#endregion
}
