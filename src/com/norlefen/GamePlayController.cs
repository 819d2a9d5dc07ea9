/*
 * Builds and runs a vertical stack of platforms for a level. Init caches the camera and the
 * character prefab table. LoadGame then requests materials and prefabs, reads per-level platform
 * counts from JSON, stacks tower clones to the level height, fills an ordered list of platform
 * layouts, and spawns a fixed pool of pieces plus the player. Pieces passed back through
 * GetNextObjectFromPool are reused below the stack with the next layout, so _nextPoolObjectIndex
 * and yPosition advance together. Revive inserts a clear platform above the one last hit, and
 * ResetGame clears this state so LoadGame can run again.
 */
using System;
using System.Collections.Generic;
using JFramework;
using Singleton;
using UnityEngine;

namespace com.norlefen
{
    /// <summary>
    /// Pet jump gameplay controller. Handles the method of creating level.
    /// </summary>
    public class GamePlayController : GenericSingleton<GamePlayController>
    {
        public CharacterType _characterType;
        [SerializeField]
        private List<CharacterObject> _characterObj;
        /// <summary>
        /// Maps each CharacterObject's objectName to its prefab. Init fills it, and
        /// m_CreateCharacter looks it up by the CharacterType name.
        /// </summary>
        private Dictionary<string, GameObject> _characterObjDic;

        // Platforms
        [SerializeField]
        private List<PlatformPiece> platformList;
        /// <summary>
        /// Platform count for the level, taken from the JSON "Total" field; it sizes the tower
        /// stack. It does not count the checkpoint entry appended to _totalPlatformsList.
        /// </summary>
        public int _totalPlatformsCount = 0;

        /// <summary>
        /// Platform the player last stood on; Revive and GetMissedObjects read its PlatformPiece
        /// index.
        /// </summary>
        public Transform _currentTransform;
        /// <summary>
        /// Depth of the next piece to spawn. Pieces go at y = -yPosition, which grows by _distance
        /// per spawn, so with _distance 8 the pieces sit at 0, -8, -16 and so on.
        /// </summary>
        [SerializeField]
        private float yPosition;
        /// <summary>
        /// Index into _totalPlatformsList of the next layout to hand out; each piece also stores it
        /// as its indexInList.
        /// </summary>
        [SerializeField]
        private int _nextPoolObjectIndex;
        /// <summary>
        /// Layout lists per difficulty, one int[] per platform. Their Capacity holds the wanted
        /// count, set from JSON before they are filled.
        /// </summary>
        private List<int[]> _noObstaclePlatformsList = new List<int[]>();
        private List<int[]> _easyPlatformsList = new List<int[]>();
        private List<int[]> _mediumPlatformsList = new List<int[]>();
        private List<int[]> _hardPlatformsList = new List<int[]>();
        /// <summary>
        /// Final play order: no-obstacle layouts, then shuffled easy ones, then medium and hard
        /// mixed together, then one checkpoint.
        /// </summary>
        private List<int[]> _totalPlatformsList = new List<int[]>();
        
        [SerializeField]
        private int _randomValueForConsecutiveCross;
        /// <summary>
        /// Vertical spacing between consecutive platforms. It is also used for tower height, revive
        /// placement and camera lift.
        /// </summary>
        [SerializeField]
        private float _distance = 8f;
        /// <summary>
        /// Number of pieces spawned up front; these are reused rather than one piece being created
        /// per layout.
        /// </summary>
        private int _poolObjectsCount = 10;

        // playerPrefab
        public Character _player;
        [SerializeField]
        private GameObject _playerObject;

        // Main Camera

        [SerializeField]
        private Transform mainCamera;

        /// <summary>
        /// Camera position captured in Init and restored by ResetGame.
        /// </summary>
        [SerializeField]
        private Vector3 mainCameraInitialPosition;

        private ObjectPool<PlatformPiece> pooler;
        private LevelManager levelManager;
        private GameManager gameManager;

        // asset bundle
        [SerializeField]
        private List<string> assetList;

        /// <summary>
        /// Loaded materials in arrival order. m_LoadMaterials reads fixed positions from it, so
        /// ResetGame empties it before each reload.
        /// </summary>
        [SerializeField]
        private List<Material> materialList;
        /// <summary>
        /// Loaded prefabs in arrival order; index 0 becomes the platform prefab and index 1 the
        /// tower.
        /// </summary>
        [SerializeField]
        private List<GameObject> gameObjectList;
        [SerializeField]
        private MeshRenderer backGroundImage;

        [HeaderAttribute("LoadedResources")]
        public Material[] platformPieceMaterial = new Material[5];
        public Material towerMaterial;
        public Material backGroundMaterial;
        public GameObject platformObject, towerObject;
        /// <summary>
        /// Tower instances made by m_ArrangeTowerPosition and destroyed in ResetGame.
        /// </summary>
        [SerializeField]
        private List<GameObject> towerClones;

        #region Properties

        /// <summary>
        /// Fetched from the singleton on first read. Several methods read the levelManager field
        /// directly, so they rely on Init or this getter having set it.
        /// </summary>
        private LevelManager LevelManager { 
            get 
            {
                if (levelManager == null)
                    levelManager = GenericSingleton<LevelManager>.Instance;
                return levelManager;
            }
        }

        /// <summary>
        /// Reading this in m_InitializeLevelDetais also fills the gameManager field, which
        /// m_CreateCharacter reads directly.
        /// </summary>
        private GameManager GameManager {
            get {
                if (gameManager == null)
                    gameManager = GenericSingleton<GameManager>.Instance;
                return gameManager;
            }
        }
        #endregion

        /// <summary>
        /// Must run before LoadGame: it sets levelManager, which m_ArrangeTowerPosition and
        /// LoadPoolObects read directly, and it builds the character table. Dictionary.Add throws
        /// if two CharacterObjects share an objectName.
        /// </summary>
        public void Init()
        {
            if (levelManager == null)
                levelManager = GenericSingleton<LevelManager>.Instance;
            
            // The starting camera position is stored so the lifts Revive makes can be undone on
            // reset.
            mainCamera = Camera.main.transform;
            mainCameraInitialPosition = mainCamera.position;

            _characterObjDic = new Dictionary<string, GameObject>();

            for (int i = 0; i < _characterObj.Count; i++)
            {
                _characterObjDic.Add(_characterObj[i].objectName, _characterObj[i].characterObject);
            }
        }
        
        /// <summary>
        /// Order matters: the level details set _totalPlatformsCount before the tower stack is
        /// sized from it, and the layout list must be full before the pool pieces read it.
        /// </summary>
        public void LoadGame()
        {
            //call function to load all backgroundMaterials  also load both Platform And Tower
            m_LoadMaterialsAndMeshes();

            // Initialize Data depends on Levelmanager and gamemanager
            this.m_InitializeLevelDetais();

            // function to arrange Tower Position
            m_ArrangeTowerPosition();

            // Add decided platform data in the pregenerate List according to level manager 
            this.m_AddPlatformDataForLevel();     
        }

        /// <summary>
        /// Loads the materials and meshes from Asset Bundle.
        /// </summary>
        private void m_LoadMaterialsAndMeshes()
        {
            //creating a separate list to get the asset path
            CharacterType charType = _characterType;
            // Resolves asset paths for the current character type; they are paired with assetList
            // names by position.
            List<string> readExtractedData = (List<string>)ResourceConfig.Main.GetAssetPathAtRange(assetList,charType.ToString());

            //Getting Asset Path from ResourceConfig and assigning it to dictionary with string value with asset paths
            Dictionary<string, string> assetDict = new Dictionary<string, string>();
            // The loop runs over the returned paths, so assetList needs at least that many names,
            // and a repeated name makes Dictionary.Add throw.
            for (int i = 0; i < readExtractedData.Count; i++)
            {
                assetDict.Add(assetList[i], readExtractedData[i]);
            }

            // Check if the dictionary is not null and pass it to the GetAssetAtRange method
            if (assetDict != null)
            {
                // The same name-to-path map is requested twice, once typed as materials and once
                // as prefabs, and each result goes to its own callback.
                ResourceLoader.Main.GetAssetAtRange(assetDict, m_LoadMaterials);
            }
            // Check if the dictionary is not null and pass it to the GetAssetAtRange method
            if (assetDict != null)
            {
                ResourceLoader.Main.GetAssetAtRange(assetDict, m_LoadPrefabs);
            }
        } // End of m_LoadMaterialsAndMeshes method.

        #region Loading Method For AssetBundle
        /// <summary>
        /// Loads the materials.
        /// </summary>
        /// <param name="matList">Mat list.</param>
        private void m_LoadMaterials(Dictionary<string, Material> matList) 
        {
            // Null values are skipped rather than added, which shifts the positions of the
            // materials that follow.
            if(matList != null)
            {
                foreach(KeyValuePair<string,Material> kvp in matList)
                {
                    if(kvp.Value != null)
                    {
                        materialList.Add(kvp.Value);
                    }
                }

                // injecting downloaded platform materils to platform objects
                for(int i = 0; i < materialList.Count-2; i++)
                {
                    // The loop stops two short of the list length. With seven materials it copies
                    // indexes 0 to 4 into the five piece slots, leaving index 5 for the tower and
                    // 6 for the background.
                    platformPieceMaterial[i] = materialList[i];
                }
                towerMaterial = materialList[5];
                backGroundMaterial = materialList[6];
                backGroundImage.material = backGroundMaterial;
            }
        } // End of m_LoadMaterials method.

        /// <summary>
        /// Keeps non-null prefabs in arrival order; the platform prefab must come first and the
        /// tower second.
        /// </summary>
        private void m_LoadPrefabs(Dictionary<string, GameObject> gObjList) 
        {
            if(gObjList != null)
            {
                //Loading PlatformPiece Prefab From AB
                foreach(KeyValuePair<string, GameObject> gObj in gObjList)
                {
                    if (gObj.Value != null)
                    {
                        gameObjectList.Add(gObj.Value);
                    }
                }

                platformObject = gameObjectList[0];
                towerObject = gameObjectList[1];
            }
        } // End of m_LoadPrefabs method.
        #endregion End of Loading from AB

        /// <summary>
        /// Create towers based on platforms count .
        /// </summary>
        private void m_ArrangeTowerPosition()
        {
            // Stack height is the platform count times the spacing, and each tower mesh covers 459
            // units. Example: 100 platforms at 8 gives 800; 800 / 459 ≈ 1.74, and the loop
            // condition i < 1.74 makes two clones.
            float calculatedTowerHeight = _totalPlatformsCount * _distance;
            float individualTowerHeight = 459f;
            float towerCloneCounts = calculatedTowerHeight / individualTowerHeight;

            for (int i = 0; i < towerCloneCounts; i++)
            {
                // Negating pos places clones from the bottom upward: y = -800 and y = -341 in that
                // example. This covers the stack, which grows downward, and the clones are
                // parented under the platform base.
                Vector3 pos = new Vector3(0, calculatedTowerHeight + ((i) * -individualTowerHeight), 0);
                GameObject towerClone = Instantiate(towerObject, -pos, Quaternion.identity, levelManager._platformBase.transform);
                towerClones.Add(towerClone);
            }
        } // End of m_ArrangeTowerPosition Method

        /// <summary>
        /// Initializes the level detais.
        /// </summary>
        private void m_InitializeLevelDetais()
        {
            // The JSON is an array with one entry per level; level 1 reads entry 0.
            string jString = LevelManager.GetEnvironmentDetailsForCurrentLevel();

            SimpleJSON.JSONNode myDict = SimpleJSON.JSON.Parse(jString);

            int curLevel = GameManager.playerData.CurrentPlayerLevel;

            // List<T>.Capacity reads back exactly the value set, so these capacities serve as the
            // target counts for the loops in m_AddPlatformDataForLevel.
            _noObstaclePlatformsList.Capacity = myDict[curLevel - 1]["FixedPlatforms"].AsInt;
            _easyPlatformsList.Capacity = myDict[curLevel - 1]["EasyPlatforms"].AsInt;
            _mediumPlatformsList.Capacity = myDict[curLevel - 1]["MediumPlatforms"].AsInt;
            _hardPlatformsList.Capacity = myDict[curLevel - 1]["HardPlatforms"].AsInt;
            _totalPlatformsList.Capacity = myDict[curLevel - 1]["Total"].AsInt;
            _totalPlatformsCount =  myDict[curLevel - 1]["Total"].AsInt;

        } // End of m_InitializeLevelDetais method.

        /// <summary>
        /// add Random Index Platform From Platfoms depends on village
        /// </summary>
        private void m_AddPlatformDataForLevel()
        {
            // Each difficulty list is filled by cycling through its template array. For example, 5
            // easy platforms from 3 templates adds templates 0, 1, 2, 0, 1.
            int randomData = 0;

            for (int i = 0; i < _noObstaclePlatformsList.Capacity; i++)
            {
                if(randomData >= this.LevelManager._platformData._noObstaclePlatforms.Length)
                {
                    randomData = 0;
                }
                _noObstaclePlatformsList.Add(this.LevelManager._platformData._noObstaclePlatforms[randomData]._noObstacleData);
                randomData++;        
            }

            randomData = 0;

            for (int i = 0; i < _easyPlatformsList.Capacity; i++)
            {
                if(randomData >= this.LevelManager._platformData._easyPlatforms.Length)
                {
                    randomData = 0;
                }
                _easyPlatformsList.Add(this.LevelManager._platformData._easyPlatforms[randomData]._easyData);
                randomData++;
            }
            // No-obstacle layouts keep their template order; the other lists are shuffled after
            // filling.
            MyExtension.Shuffle(_easyPlatformsList);

            randomData = 0;

            for (int i = 0; i < _mediumPlatformsList.Capacity; i++)
            {
                if(randomData >= this.LevelManager._platformData._mediumPlatforms.Length)
                {
                    randomData = 0;
                }                
                _mediumPlatformsList.Add(this.LevelManager._platformData._mediumPlatforms[randomData]._mediumData);
                randomData++;
            }
            MyExtension.Shuffle(_mediumPlatformsList);

            randomData = 0;

            for (int i = 0; i < _hardPlatformsList.Capacity; i++)
            {
                if(randomData >= this.LevelManager._platformData._hardPlatforms.Length)
                {
                    randomData = 0;
                }                
                _hardPlatformsList.Add(this.LevelManager._platformData._hardPlatforms[randomData]._hardData);
                randomData++;
            }
            MyExtension.Shuffle(_hardPlatformsList);

            randomData = 0;

            // Medium and hard layouts are merged and shuffled together, so they mix after the easy
            // section instead of forming two separate blocks.
            List<int[]> tempCompositeList = new List<int[]>();
            tempCompositeList.Capacity = _mediumPlatformsList.Count + _hardPlatformsList.Count;
            tempCompositeList.AddRange(_mediumPlatformsList);
            tempCompositeList.AddRange(_hardPlatformsList);
            MyExtension.Shuffle(tempCompositeList);

            _totalPlatformsList.AddRange(_noObstaclePlatformsList);
            _totalPlatformsList.AddRange(_easyPlatformsList);
            _totalPlatformsList.AddRange(tempCompositeList);
            // The first checkpoint layout always ends the list, which makes the list one entry
            // longer than _totalPlatformsCount.
            _totalPlatformsList.Add(this.LevelManager._platformData._checkPoint[0]._checkPointData);

            // Load Pool Object After platform data is Ready
            LoadPoolObects();
        } // End of m_AddPlatformDataForLevel

        /// <summary>
        /// Loads the pool objects.
        /// </summary>
        private void LoadPoolObects()
        {
            // Spawns the first layouts from the top down. Every iteration indexes
            // _totalPlatformsList, so the level needs at least _poolObjectsCount layouts.
            for (int i = 0; i < _poolObjectsCount; i++)
            {
                // The pool is created on first use, and ResetGame sets it back to null, so each
                // load starts a fresh pool.
                if (pooler == null)
                {
                    pooler = new ObjectPool<PlatformPiece>(platformObject, levelManager._platformBase.transform);
                }

                PlatformPiece spawnObj = pooler.GetObject();
                spawnObj.transform.position = new Vector3(0, -yPosition, 0);

                // The top platform starts unrotated; the rest get a random turn that is a multiple
                // of 30 degrees.
                if (i == 0)
                {
                    spawnObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                }
                else
                {
                    spawnObj.transform.localEulerAngles = new Vector3(0f, GetRandomAngle(1), 0f);

                }

                // set Platform Data
                spawnObj.Init();
                spawnObj.SetPlatformData(_totalPlatformsList[_nextPoolObjectIndex], _nextPoolObjectIndex);
                // With _distance 8, this loop leaves yPosition at 80 and _nextPoolObjectIndex at
                // 10, ready for the first reused piece.
                yPosition += _distance;
                _nextPoolObjectIndex++;
            }
            
            // Records every pooled piece so index lookups and resets can find them.
            platformList = new List<PlatformPiece>(_poolObjectsCount);

            foreach (PlatformPiece item in pooler.GetAllObjects())
            {
                platformList.Add(item);                
            }
            m_CreateCharacter();

        } // End of LoadPoolObjects method.

        /// <summary>
        /// Creates the character selected for the level.
        /// </summary>
        private void m_CreateCharacter()
        {
            // The prefab is found by the enum value's name, which must match an objectName given
            // to Init.
            GameObject character = 
                _characterObjDic.ContainsKey(_characterType.ToString())?
                    _characterObjDic[_characterType.ToString()]: null;

            if (character != null)
            {
                _playerObject = Instantiate(character);
                _player = _playerObject.GetComponent<Character>();
            }
            else
            {
                Debug.Log("<color=yellow> CharacterObjDic Not contains the name </color>" + _characterObj);
            }

            // The level timer starts once the pieces and the player exist.
            gameManager.startTimeOfALevel = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Returns a finished piece to the pool. While layouts remain, a pooled piece is placed at
        /// the next depth with the next layout; after the last layout, pieces are only released.
        /// </summary>
        public void GetNextObjectFromPool(PlatformPiece gObj)
        {
            pooler.ReleaseObject(gObj);

            if (_nextPoolObjectIndex < _totalPlatformsList.Count)
            {
                PlatformPiece spawnObj = pooler.GetObject();
                spawnObj.transform.position = new Vector3(0, -yPosition, 0);

                spawnObj.SetPlatformData(_totalPlatformsList[_nextPoolObjectIndex], _nextPoolObjectIndex);
                yPosition += _distance;
                _nextPoolObjectIndex++;
            }
        }

        public void Revive()
        {
            PlatformPiece platformHitted = null;

            // Prefers the platform recorded as current and falls back to the one the player
            // reports it last hit.
            if (_currentTransform)
                platformHitted = _currentTransform.GetComponent<PlatformPiece>();
            else
                platformHitted = _player.GetCurrentHittedTransfrom();

            _currentTransform = platformHitted.transform;

            PlatformPiece spawnObj = pooler.GetObject();

            if (spawnObj != null)
            {
                // The rescue piece goes one spacing above the hit platform. A hit at y = -40 with
                // spacing 8 puts it at -32, the slot of the platform before it.
                spawnObj.gameObject.transform.position =
                    new Vector3(0, platformHitted.transform.position.y +
                    _distance, 0);
                spawnObj.gameObject.transform.localEulerAngles = 
                    new Vector3(0, 0, 0);

                // Input is reset so the angle and every subscribed platform return to zero
                // rotation, matching the unrotated rescue piece.
                InputManager.Main.Reset();

                spawnObj.Init();

                // Takes the first no-obstacle layout and an index one below the hit platform's,
                // matching its higher position. Adding it to platformList lets index lookups find
                // it.
                spawnObj.SetPlatformData(this.LevelManager._platformData._noObstaclePlatforms[0]._noObstacleData, platformHitted.indexInList - 1);

                platformList.Add(spawnObj);
            }
            else
            {
                Debug.LogError("revivePlatformNull");
            }

            if(_player != null)
            {
                // Moves the player back one unit more than the spacing. When no Character was
                // cached, the component is taken from the first child of the spawned object.
                _player.ResetAfterRevive(_distance+1);
            }
            else
            {

                _playerObject.transform.GetChild(0).transform.
                GetComponent<Character>().ResetAfterRevive(_distance + 1);
            }

            if (mainCamera)
            {
                // The camera rises by the same spacing as the rescue piece.
                mainCamera.position = new Vector3(mainCamera.position.x, mainCamera.position.y + _distance,mainCamera.position.z);
            }
        } // end of Revive method

        /// <summary>
        /// Reverses LoadGame: pool, player, towers and pieces go, lists and counters return to
        /// zero, and the loaded asset lists are emptied because the load callbacks read fixed
        /// positions in them.
        /// </summary>
        public void ResetGame()
        {
            if (pooler != null)
            {
                pooler.ReleaseAllObjectsPermanently();
                pooler = null;
            }

            if (_playerObject)
            {
                Destroy(_playerObject);
                _player = null;
            }

            InputManager.Main.Reset();

            // Towers are destroyed rather than pooled, then the list is cleared so
            // m_ArrangeTowerPosition starts empty.
            foreach (GameObject towerClone in towerClones)
            {
                Destroy(towerClone);
            }
            towerClones.Clear();

            for (int i = 0; i < platformList.Count; i++)
            {
                platformList[i].GetComponent<PlatformPiece>().Reset(false);
            }

            _noObstaclePlatformsList.Clear();
            _easyPlatformsList.Clear();
            _mediumPlatformsList.Clear();
            _hardPlatformsList.Clear();
            _totalPlatformsList.Clear();
            _totalPlatformsCount = 0;
            yPosition = 0f;
            _nextPoolObjectIndex = 0;
            materialList.Clear();
            gameObjectList.Clear();

            if (mainCamera)
            {
                mainCamera.position = mainCameraInitialPosition;
            }
        }

        /// <summary>
        /// Linear search over platformList by indexInList; returns the first match in list order,
        /// or null when none matches.
        /// </summary>
        public PlatformPiece GetPlatformWithIndex(int index)
        {
            PlatformPiece platform = null;

            for (int i = 0; i < platformList.Count; i++)
            {
                int platformIndex = platformList[i].indexInList;
                if (platformIndex == index)
                {
                    platform = platformList[i];
                    break;
                }
            }
            return platform;
        }

        private float GetRandomAngle(int multiples)
        {
            // Random.Range with ints excludes the top value, so multiples of 1 gives 0 to 359,
            // which is then scaled by 30. A roll of 13 returns 390, the same facing as 30 degrees.
            int angle = UnityEngine.Random.Range(0, (360 / multiples));
            angle *= 30;
            return angle;
        }

        /// <summary>
        /// Highest indexInList among all tracked pieces, active or not; platformList must not be
        /// empty.
        /// </summary>
        private PlatformPiece GetLastObjectTransformInPool()
        {
            PlatformPiece value = platformList[0];

            for (int i = 0; i < platformList.Count; i++)
            {
                PlatformPiece piece = platformList[i];
                if (piece.indexInList > value.indexInList)
                {
                    value = platformList[i];
                }
            }

            return value;
        }

        /// <summary>
        /// Lowest indexInList among active pieces, starting from the first entry whether or not
        /// that entry is active.
        /// </summary>
        private PlatformPiece GetFirstObjectTransformInPool()
        {
            PlatformPiece value = platformList[0];

            for (int i = 0; i < platformList.Count; i++)
            {
                if (platformList[i].gameObject.activeInHierarchy)
                {
                    PlatformPiece piece = platformList[i];
                    if (piece.indexInList < value.indexInList)
                    {
                        value = platformList[i];
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Collects active pieces whose index is below the current platform's, which sit above it
        /// in the stack. _currentTransform must be set and carry a PlatformPiece.
        /// </summary>
        public PlatformPiece[] GetMissedObjects()
        {
            List<PlatformPiece> total = new List<PlatformPiece>();

            for (int i = 0; i < platformList.Count; i++)
            {
                if (platformList[i].gameObject.activeInHierarchy)
                {
                    PlatformPiece piece = platformList[i];
                    if (piece.indexInList < _currentTransform.GetComponent<PlatformPiece>().indexInList)
                    {

                        total.Add(platformList[i]);
                    }
                }
            }
            return total.ToArray();
        }
    }
}
