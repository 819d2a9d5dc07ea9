using System.Collections.Generic;
using UnityEngine;
using System;
namespace com.norlefen
{
    /// <summary>
    /// One ring of a tower; its child pieces are indexed in the same order as the per-piece data
    /// passed to SetPlatformData, and are reused through the pool rather than destroyed.
    /// </summary>
    public class PlatformPiece : MonoBehaviour
    {
        /// <summary>
        /// The _platform pieces.
        /// </summary>
        [SerializeField]
        private MeshRenderer[] _platformPieces;
        /// <summary>
        /// The _platform colliders.
        /// </summary>
        [SerializeField]
        private MeshCollider[] _platformColliders;
        /// <summary>
        /// The _platform meshes.
        /// </summary>
        [SerializeField]
        private MeshFilter[] _platformMeshes;
        /// <summary>
        /// The _platform piece rotate object.
        /// </summary>
        [SerializeField]
        private RotateObject[] _platformPieceRotateObj;
        /// <summary>
        /// The index in list.
        /// </summary>
        public int indexInList;
        /// <summary>
        /// The _wall piece.
        /// </summary>
        [SerializeField]
        private GameObject _wallPiece;
        /// <summary>
        /// The default color.
        /// </summary>
        [SerializeField]
        private Color defaultColor;
        /// <summary>
        /// The default materials.
        /// </summary>
        [SerializeField]
        private Material[] defaultMaterials;
        /// <summary>
        /// The obstacle material.
        /// </summary>
        [SerializeField]
        private Material obstacleMaterial;
        /// <summary>
        /// The super landing material.
        /// </summary>
        [SerializeField]
        private Material superLandingMaterial;
        /// <summary>
        /// The default mesh.
        /// </summary>
        [SerializeField]
        private Mesh defaultMesh;
        /// <summary>
        /// The obstacle mesh.
        /// </summary>
        [SerializeField]
        private Mesh obstacleMesh;
        /// <summary>
        /// The final platform particle system.
        /// </summary>
        [SerializeField]
        private GameObject finalPlatformParticleSystem;
        /// <summary>
        /// The particle system buffer.
        /// </summary>
        private GameObject particleSystemBuffer;
        /// <summary>
        /// The _animator.
        /// </summary>
        private Animator _animator;
        /// <summary>
        /// The level manager.
        /// </summary>
        private LevelManager levelManager;
        /// <summary>
        /// The type of the platform.
        /// </summary>
        public string platformType;
        /// <summary>
        /// The _check point scale.
        /// </summary>
        private Vector3 _checkPointScale = new Vector3(1.1f, 1.1f, 1.1f);
        /// <summary>
        /// The game manager.
        /// </summary>
        private GameManager gameManager;
        /// <summary>
        /// Gets the game manager.
        /// </summary>
        /// <value>The game manager.</value>
        private GameManager GameManager
        {
            get
            {
                if (gameManager == null)
                {
                    gameManager = GameManager.Instance;
                }
                return gameManager;
            }
        }
        /// <summary>
        /// The game play controller.
        /// </summary>
        private GamePlayController gamePlayController;
        /// <summary>
        /// Gets the game play controller.
        /// </summary>
        /// <value>The game play controller.</value>
        private GamePlayController GamePlayController
        {
            get
            {
                if (gamePlayController == null)
                {
                    gamePlayController = GamePlayController.Instance;
                }
                return gamePlayController;
            }
        }
        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
            // Cached in Start, so Reset and PlayBreakAnimation depend on Start having run before
            // they use the level manager and animator.
            levelManager = LevelManager.Instance;
            _animator = this.GetComponent<Animator>();
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        public void Init()
        {
            // The four arrays are filled by separate child searches and are assumed to line up
            // index by index, so every piece must carry a renderer, filter, collider and rotate
            // component in the same child order.
            GetMeshFilters();
            GetMeshColliders();
            GetMeshRenderComponents();
            GetRotateObjectComponents();
            // Shares the controller's material array rather than copying it.
            defaultMaterials = GamePlayController.platformPieceMaterial;
            obstacleMaterial = GamePlayController.towerMaterial;
        }

        /// <summary>
        /// Gets the mesh colliders.
        /// </summary>
        private void GetMeshColliders()
        {
            _platformColliders = this.GetComponentsInChildren<MeshCollider>(true);
        }

        /// <summary>
        /// Gets the mesh filters.
        /// </summary>
        private void GetMeshFilters()
        {
            _platformMeshes = this.GetComponentsInChildren<MeshFilter>(true);
        }

        /// <summary>
        /// Gets the mesh render components.
        /// </summary>
        private void GetMeshRenderComponents()
        {
            _platformPieces = this.GetComponentsInChildren<MeshRenderer>(true);
        }

        /// <summary>
        /// Gets the rotate object components.
        /// </summary>
        private void GetRotateObjectComponents()
        {
            _platformPieceRotateObj = this.GetComponentsInChildren<RotateObject>(true);
        }

        /// <summary>
        /// Sets the platform data.
        /// </summary>
        /// <param name="pData">P data.</param>
        /// <param name="listIndex">List index.</param>
        public void SetPlatformData(int[] pData, int listIndex)
        {
            indexInList = listIndex;
            gameObject.name = "CommonPlatform" + indexInList;
            for (int i = 0; i < pData.Length; i++)
            {
                if (pData[i] == 0) // Platform Piece
                {
                    _platformPieces[i].tag = "Platform";
                    _platformPieces[i].gameObject.SetActive(true);
                    _platformPieces[i].material = defaultMaterials[UnityEngine.Random.Range(0, defaultMaterials.Length)];
                }
                else if (pData[i] == 1) // Hole
                {
                    _platformPieces[i].gameObject.SetActive(false);
                }
                else if (pData[i] == 2 || pData[i].ToString().StartsWith("4") || pData[i] == 5) // Obstacle
                {
                    _platformPieces[i].material = obstacleMaterial;
                    _platformPieces[i].tag = "Obstacle";
                    _platformMeshes[i].mesh = obstacleMesh;
                    _platformColliders[i].sharedMesh = obstacleMesh;
                    if (pData[i].ToString().StartsWith("4"))
                    {
                        string content = pData[i].ToString();
                        if (_platformPieceRotateObj[i] != null)
                        {
                            // A seven-digit code such as 4090180 gives first = 090 = 90 and second
                            // = 180; a code shorter than seven digits throws here.
                            int first = int.Parse(content[1] + string.Empty + content[2] + string.Empty + content[3]);
                            int second = int.Parse(content[4] + string.Empty + content[5] + string.Empty + content[6]);
                            _platformPieceRotateObj[i].StartRotation(first, second, true);
                        }
                    }
                }
                else if (pData[i] == 6) // Final Platform
                {
                    _platformPieces[i].material = superLandingMaterial;
                    _platformPieces[i].material.color = GetColor();
                    _platformPieces[i].tag = "CheckPoint";
                    _platformPieces[i].gameObject.SetActive(true);
                    // The checkpoint ring is drawn 1.1 times larger; Reset returns it to scale
                    // one.
                    transform.localScale = _checkPointScale;
                    // The effect is created once per use of this ring and destroyed in Reset, so a
                    // second checkpoint entry before a reset plays no new effect.
                    if (particleSystemBuffer == null)
                    {
                        particleSystemBuffer = Instantiate(finalPlatformParticleSystem, transform);
                        var particleSystems = particleSystemBuffer.GetComponentsInChildren<ParticleSystem>();
                        foreach (var cItem in particleSystems)
                        {
                            cItem.Play();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes the super safe landing object.
        /// </summary>
        public void MakeSafeLandingObject()
        {
            // Active pieces other than the checkpoint become landable and take the landing
            // material, then colliders are switched off and the ring breaks away.
            for (int i = 0; i < _platformPieces.Length; i++)
            {
                if (_platformPieces[i].gameObject.activeSelf && _platformPieces[i].gameObject.tag != "CheckPoint")
                {
                    _platformPieces[i].gameObject.tag = "Platform";
                    _platformPieces[i].sharedMaterial = superLandingMaterial;
                }
            }
            DisableColliders(true);
            PlayBreakAnimation();
        }

        /// <summary>
        /// Reset the specified isNextObjectReq.
        /// </summary>
        /// <param name="isNextObjectReq">If set to <c>true</c> is next object req.</param>
        public void Reset(bool isNextObjectReq)
        {
            // Restores the pooled ring to a plain solid state: every piece active, default mesh,
            // random default material, untagged, colliders on.
            if (particleSystemBuffer != null)
            {
                Destroy(particleSystemBuffer);
            }
            if (levelManager._platformBase.transform != null)
            {
                transform.SetParent(levelManager._platformBase.transform);
            }
            // The break flag is cleared on every reset, whether or not Start cached the animator.
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
            _animator.SetBool("Break", false);
            for (int i = 0; i < _platformPieces.Length; i++)
            {
                if (_platformPieceRotateObj[i] != null)
                {
                    _platformPieceRotateObj[i].StartRotation(0, 0, false);
                }
                _platformPieces[i].gameObject.SetActive(true);
                _platformPieces[i].material = defaultMaterials[UnityEngine.Random.Range(0, defaultMaterials.Length)];
                _platformMeshes[i].mesh = defaultMesh;
                _platformColliders[i].sharedMesh = defaultMesh;
                _platformColliders[i].enabled = true;
                _platformPieces[i].tag = "Untagged";
                _platformPieces[i].transform.localScale = Vector3.one;
                transform.localScale = Vector3.one;
                // Pieces are spaced 30 degrees apart, so twelve pieces close a full ring; piece 3
                // sits at -90 degrees.
                _platformPieces[i].transform.localRotation = Quaternion.Euler(0, i * -30, 0);
            }
            // Only a break hands the ring back to the controller to be fetched again; other
            // callers reset in place.
            if (isNextObjectReq)
            {
                GetNextPoolObject();
            }
        }

        /// <summary>
        /// Plays the break animation.
        /// </summary>
        public void PlayBreakAnimation()
        {
            // Unparented so the breaking ring no longer follows the rotating tower; Reset puts it
            // back under the platform base after the half-second animation.
            transform.SetParent(null);
            _animator.SetBool("Break", true);
            Invoke("HardReset", 0.5f);
        }

        /// <summary>
        /// Hards the reset.
        /// </summary>
        private void HardReset()
        {
            Reset(true);
        }

        /// <summary>
        /// Disables the colliders.
        /// </summary>
        /// <param name="disable">If set to <c>true</c> disable.</param>
        public void DisableColliders(bool disable)
        {
            for(int i = 0; i< _platformPieces.Length; i++)
            {
                _platformColliders[i].enabled = !disable;
            }
        }

        /// <summary>
        /// Gets the next pool object.
        /// </summary>
        private void GetNextPoolObject()
        {
            // Uses the field directly, so it only works once the GamePlayController property has
            // been read at least once.
            gamePlayController.GetNextObjectFromPool(this);
        }
        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <returns>The color.</returns>
        private Color GetColor()
        {
            // The checkpoint colour follows the chosen animal; unknown types share the green used
            // for Bird.
            switch (gamePlayController._characterType)
            {
                case CharacterType.Bird:
                    return new Color32(0, 255, 0, 255);
                case CharacterType.Dog:
                    return new Color32(0, 244, 255, 255);
                case CharacterType.Cat:
                    return new Color32(255, 132, 0, 255);
                default:
                    return new Color32(0, 255, 0, 255);
            }
        }
    }
}
