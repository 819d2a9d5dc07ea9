namespace com.norlefen
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Class for handling Sounds and Background music managaement
    /// Uses Dictronary to play differnet sounds for during gameplay
    /// Adds volume toggle behaviour also
    /// </summary>
    public class AudioManager : Singleton.GenericSingleton<AudioManager>
    {
        #region Variables

        // Array of AudioData that helps to get the name of the object and Audio clips used that can hold the audio clip attached
        [SerializeField]
        private AudioData[] m_AudioData;
        // Holds the AudioClip of the Background music
        [SerializeField]
        private AudioClip _backGroundMusicAudioClip;
        // Holds the component AudioSource of the Background music
        [SerializeField]
        private AudioSource _backGroundMusic;
        // Holds the component AudioSource for CameraFollow object
        [SerializeField]
        private AudioSource _source;
        // Holds the component AudioSource for Special Eefects
        [SerializeField]
        private AudioSource _specialAudioSource;
        // btn to off when sound is on        
        [SerializeField]
        private GameObject _soundOnButton;
        // btn to on when sound is off
        [SerializeField]
        private GameObject _soundOffButton;
        // btn to off when music is on
        [SerializeField]
        private GameObject _musicOnButton;
        // btn to on when music is off
        [SerializeField]
        private GameObject _musicOffButton;

        // Image when Sound is On
        [SerializeField]
        private Image _soundOnImage;
        // Image when Sound  is off
        [SerializeField]
        private Image _soundOffImage;
        // Image when Music is On
        [SerializeField]
        private Image _musicOnImage;
        // Image when Music is off
        [SerializeField]
        private Image _musicOffImage;
        // Dictionary of AudioClip used for plaing different sounds 
        private Dictionary<string, AudioData> dAudioDetails;
        // Controls Sound Volume
        private PlayerPrefsHandler playerData;
        #endregion
        #region Methods
        /// <summary>
        /// Start is called just before any of the Update methods is called the first time.
        /// Initializes the Player object and Background Music
        /// </summary>                
        private void Start()
        {
            // playerData must be set before the music plays, because the volume is read from it.
            this.playerData = Singleton.GenericSingleton<PlayerPrefsHandler>.Instance;
            this._backGroundMusic = this.GetComponent<AudioSource>();

            this._source = Camera.main.GetComponent<AudioSource>();
            // The effects source is the first child of the main camera, so that child order
            // matters.
            this._specialAudioSource = Camera.main.transform.GetChild(0).GetComponent<AudioSource>();

            this.PlayBackgroudMusic();
            this.dAudioDetails = new Dictionary<string, AudioData>();

            // Assign the AudioData into Dictionary
            for (int index = 0; index < this.m_AudioData.Length; index++)
            {
                // Names must be unique, because Add throws on a duplicate key and stops the rest
                // of Start.
                this.dAudioDetails.Add(this.m_AudioData[index].name, this.m_AudioData[index]);
            }
            this.Init();
        }

        /// <summary>
        /// Plays the background music
        /// </summary>
        private void PlayBackgroudMusic()
        {
            if (this._backGroundMusic == null)
            {
                this._backGroundMusic = this.GetComponent<AudioSource>();
            }
            if (this._backGroundMusic != null && this._backGroundMusicAudioClip != null)
            {
                this._backGroundMusic.clip = this._backGroundMusicAudioClip;
                this._backGroundMusic.volume = this.playerData.MusicVolume;
                this._backGroundMusic.loop = true;
                this._backGroundMusic.Play();
            }

        }

        /// <summary>
        /// Plays the audio that is set based on a string parameter
        /// Checks for the Dictionary entry based on input string and plays the Audio clip
        /// </summary>
        /// <param name="pAudioName">P audio name.</param>
        public void PlayAudio(string pAudioName)
        {
            if (this._source == null)
            {
                this._source = Camera.main.GetComponent<AudioSource>();
            }
            AudioData value = null;
            // For an unknown name the last clip on the source plays again.
            this.dAudioDetails.TryGetValue(pAudioName, out value);

            if (value != null)
            {
                this._source.clip = value.audioclip;
            }
            // PlayOneShot lets sounds overlap instead of cutting the last one short.
            this._source.PlayOneShot(this._source.clip);
        }

        /// <summary>
        /// Plays the audio for special effects
        /// Checks for the Dictionary entry based on input string and plays the Audio clip
        /// </summary>
        /// <param name="pAudioName">P audio name.</param>
        public void PlaySpecialAudio(string pAudioName)
        {
            if (this._specialAudioSource == null)
            {
                this._specialAudioSource = Camera.main.transform.GetChild(0).GetComponent<AudioSource>();
            }

            AudioData value = null;
            this.dAudioDetails.TryGetValue(pAudioName, out value);

            if (value != null)
            {
                this._specialAudioSource.clip = value.audioclip;
            }
            this._specialAudioSource.PlayOneShot(this._specialAudioSource.clip);
        }

        /// <summary>
        /// Pause all the sounds while calling interstitial ad
        /// </summary>
        public void PauseAllSounds()
        {
            this._specialAudioSource.Pause();
            this._source.Pause();
            this._backGroundMusic.Pause();

        }
        /// <summary>
        /// Resume all the sounds while calling interstitial ad
        /// </summary>
        public void ResumeAllSounds()
        {
            this._specialAudioSource.UnPause();
            this._source.UnPause();
            this._backGroundMusic.UnPause();

        }

        /// Initializes the volume settings for sound object
        /// Enables or Disables sound based on the volume set
        private void Init()
        {
            this._specialAudioSource.volume = this.playerData.SoundVolume;
            this._source.volume = this.playerData.SoundVolume;
            this._backGroundMusic.volume = this.playerData.MusicVolume;

            // Only a volume of exactly 1 counts as on, so any other value shows the off state.
            if (this.playerData.SoundVolume == 1)
            {
                this.EnableSound();
            }
            else
            {
                this.DisableSound();
            }

            if (this.playerData.MusicVolume == 1)
            {
                this.EnableMusic();
            }
            else
            {
                this.DisableMusic();
            }
        }

        /// <summary>
        /// Soundons the button.
        /// Analytics for Sound off on basis
        /// Disables sound and sets volume as 0f
        /// </summary>
        public void SoundOnButton()
        {
            // The button shown while sound is on turns sound off.
            SA.Analytics.Google
            .Manager.Client.SendEventHit("Settings", "ButtonClick", "SoundOff", 1,false);
            this.playerData.SoundVolume = 0;
            this.DisableSound();
            
            this._specialAudioSource.volume = this.playerData.SoundVolume;
            // This source is set to 0 directly, while the effects source takes the saved volume.
            this._source.volume = 0f;
        }

        /// <summary>
        /// Soundofs the button.
        /// Analytics for Sound on on basis
        /// Enables sound and sets volume as 1f
        /// </summary>
        public void SoundOffButton()
        {
            // The button shown while sound is off turns sound back on.
            SA.Analytics.Google
            .Manager.Client.SendEventHit("Settings", "ButtonClick", "SoundOn", 1,false);
            this.playerData.SoundVolume = 1;
            this.EnableSound();
            
            this._specialAudioSource.volume = this.playerData.SoundVolume;
            this._source.volume = 1f;
        }

        /// <summary>
        /// Musics the on button.
        /// Analytics for Music off on basis
        /// Disables music and sets volume as 0f
        /// </summary>
        public void MusicOnButton()
        {
            SA.Analytics.Google
            .Manager.Client.SendEventHit("Settings", "ButtonClick", "MusicOff", 1,false);
            this.playerData.MusicVolume = 0;
            this.DisableMusic();
            this._backGroundMusic.volume = this.playerData.MusicVolume;
            // Music is stopped, not paused, so turning it back on plays from the start.
            this._backGroundMusic.Stop();
        }

        /// <summary>
        /// Musics the off button.
        /// Analytics for Music on on basis
        /// Enables music and sets volume as 1f
        /// </summary>
        public void MusicOffButton()
        {
            SA.Analytics.Google
            .Manager.Client.SendEventHit("Settings", "ButtonClick", "MusicOn", 1,false);
            this.playerData.MusicVolume = 1;
            this.EnableMusic();
            this._backGroundMusic.volume = this.playerData.MusicVolume;
          // Plays again, because the off button stopped the music.
          this.PlayBackgroudMusic();
        }

        /// <summary>
        /// Disables the sound UI component
        /// </summary>
        private void DisableSound()
        {
            this._soundOnImage.enabled = false;
            this._soundOffImage.enabled = true;
        }
        /// <summary>
        /// Enables the sound UI component
        /// </summary>
        private void EnableSound()
        {
            this._soundOnImage.enabled = true;
            this._soundOffImage.enabled = false;
        }

        /// <summary>
        /// Disables the music UI component
        /// </summary>
        private void DisableMusic()
        {
            this._musicOnImage.enabled = false;
            this._musicOffImage.enabled = true;
        }
        /// <summary>
        /// Enables the music UI component
        /// </summary>
        private void EnableMusic()
        {
            this._musicOnImage.enabled = true;
            this._musicOffImage.enabled = false;
        }
        #endregion
    }
}

/// <summary>
/// Links a name used by PlayAudio to a clip.
/// </summary>
[System.Serializable]
public class AudioData
{
    public string name;
    public UnityEngine.AudioClip audioclip;
}
