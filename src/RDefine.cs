namespace RProject
{
    /// <summary>
    /// Lanes are numbered MIN_LANE to MAX_LANE around the middle lane 0, LANE_WIDTH apart.
    /// </summary>
    public static class RDefine
    {
        public const float LANE_WIDTH = 2.5f;
        public const int MIN_LANE = -1;
        public const int MAX_LANE = 1;
    }
}
