using UnityEngine;
using Singleton;



namespace com.norlefen
{
    public class LevelManager : GenericSingleton<LevelManager>
    {

        private GameManager gameManager;

        private int _fixedPlatformCount;
        private int _easyPlatformCount;
        private int _mediumPlatformCount;
        private int _hardPlatformCount;
        private int _totalPlatformCount;

        public GameObject _platformBase;
        public PlatformData _platformData;
        public PlatformPiece _defaultPlatform;

        #region Properties
        /// <summary>
        /// Fetches GameManager lazily on first access.
        /// </summary>
        private GameManager GameManager
        {
            get
            {
                if (gameManager == null)
                    gameManager = GenericSingleton<GameManager>.Instance;
                return gameManager;
            }
        }
        #endregion

        #region MethodsToGetTotalTiles

        /// <summary>
        /// Gets environment details for current level.
        /// </summary>
        /// <returns>The environment details for current level.</returns>
        public string GetEnvironmentDetailsForCurrentLevel()
        {
            return GetJSONStringForLevelData();
        } // End of GetEnvironmentDetailsForCurrentLevel method.

        /// <summary>
        /// Gets the JSON string for level data.
        /// </summary>
        /// <returns>The JSON string for level data.</returns>
        private string GetJSONStringForLevelData()
        {
            // Reads the bundled level table from Resources. It throws if the asset is missing,
            // since the cast yields null.
            TextAsset jsonFileText = Resources.Load("PlatformData/PlatformDetails") as TextAsset;
            return jsonFileText.text;
        } // End of GetJSONStringForLevelData method.
        #endregion

    } // End of LevelManager class.
}
