using UnityEngine;

namespace com.norlefen
{
    // Ring patterns by kind. Each array holds 12 codes, one a piece, as PlatformPiece.SetPlatformData
    // reads them: 0 piece, 1 hole, 2 or 5 obstacle, 4XXXYYY obstacle swinging from XXX to YYY
    // degrees (spinning when equal), 6 final platform.
    public class PlatformData : ScriptableObject
    {
        public NoObstaclePlatform[] _noObstaclePlatforms;
        public EasyPlatform[] _easyPlatforms;
        public MediumPlatform[] _mediumPlatforms;
        public HardPlatform[] _hardPlatforms;
        public CheckPoint[] _checkPoint;

        [System.Serializable]
        public class NoObstaclePlatform
        {
            public int[] _noObstacleData;
        }

        [System.Serializable]
        public class EasyPlatform
        {
            public int[] _easyData;
        }

        [System.Serializable]
        public class MediumPlatform
        {
            public int[] _mediumData;
        }

        [System.Serializable]
        public class HardPlatform
        {
            public int[] _hardData;
        }

        [System.Serializable]
        public class CheckPoint
        {
            public int[] _checkPointData;
        }
    }
}
