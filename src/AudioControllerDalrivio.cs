/*
 * Wraps the static AudioController API and plays sounds by string IDs. Only one music track is
 * tracked at a time through _mus, and starting a new track stops the old one first. A Pause popup
 * lowers the music to a softer volume and pauses the Sfx category until the popup closes. Muting
 * works through category volumes 0 and 1, and the saved mute state is applied in Init. The
 * chain-appear sound is shared through a counter, so it stops only when every caller has stopped
 * it.
 */
using System;
using System.Collections.Generic;


public class AudioControllerDalrivio : Singleton<AudioControllerDalrivio> {
//	Sfx
	public const string sam_disappear = "sam_disappear";
	public const string sam_appear = "sam_appear";
	public const string sam_time_stop = "sam_time_stop";
	public const string sam_shoot = "sam_shoot";
	public const string eraser = "eraser";
	
	
//	Music
	public const string music_gameplay = "music_gameplay";
	public const string music_menu = "music_menu";
	public const string music_intro = "music_intro";
	
	
	





	// 1. SFX in game
	public const string shoot_standart = "shoot_standart";
	public const string hit_combo = "hit_combo";
	public const string hit_color = "hit_color";
	public const string sam_mine_set = "sam_mine_set";
	public const string mine_explosion = "mine_explosion";
	public const string monster_bonus = "monster_bonus";
	public const string monster_bonus_out = "monster_bonus_out";

	public static string star1 = "star1";
	public static string star2 = "star2";

	public static string star3 = "star3";
	public static string level_win = "level_win";
	public static string level_lose = "level_lose";

	public static string color_left = "color_left";
	public static string hit_deny = "hit_deny";
	public static string monster_bomb = "monster_bomb";
	public static string monster_stop = "monster_stop";
	public static string monster_revers = "monster_revers";
	public static string monster_spectrum = "monster_spectrum";
	public static string monster_trap = "monster_trap";
	public static string monster_infection = "monster_infection";




	// 2. SFX UI
	public const string standart_click = "standart_click";


	public const string monsters_chain_appear = "monsters_chain_appear";
	public const string monsters_chain_disappear = "monsters_chain_disappear";
	public const string monsters_way_showing = "monsters_way_showing";
	public const string pop_up_appear = "pop_up_appear";

	public static string daily_loot = "daily_loot";
	





	/// <summary>
	/// Multiplier for the paused music volume: a gameplay volume of 0.5 becomes 0.2.
	/// </summary>
	const float Softer = 0.4f;

	/// <summary>
	/// The current music object, replaced by each Play method and used by StopMusic, MusicSofter
	/// and MusicNormaler.
	/// </summary>
	static AudioObject _mus;


	static float _musicMenuVolume;
	/// <summary>
	/// Stays at -1 until InitSofterVolume reads the configured item volumes.
	/// </summary>
	static float _musicGameSofterVolume = -1;
	static float _musicGameNormalerVolume = -1;


	/// <summary>
	/// Starts true, so StopMusic does nothing before any music has played; each Play method sets it
	/// to false.
	/// </summary>
	static bool _isMusicStop = true;
    /// <summary>
    /// Number of PlaySfxDraft calls that have not yet been matched by StopSfxDraft.
    /// </summary>
    static int _countPlayDraft = 0;

	/// <summary>
	/// Volumes are read before the mutes are applied, so the normal and softer levels come from the
	/// configured items.
	/// </summary>
	protected override void Init() {
		InitSofterVolume();

		MuteSounds(SingletonGameObject<Profile>.Instance.GameSessionContainer.SoundMute);
		MuteMusic(SingletonGameObject<Profile>.Instance.GameSessionContainer.MusicMute);
	}


	public void Reset()
	{
		_countPlayDraft = 0;
		AudioController.StopCategory ("Sfx");
	}


	public bool IsMuteMusic { get; set; }


	
	void InitSofterVolume() {
		_musicMenuVolume = AudioController.GetAudioItem(music_menu).Volume;
	
		_musicGameNormalerVolume = AudioController.GetAudioItem(music_gameplay).Volume;
		_musicGameSofterVolume = _musicGameNormalerVolume * Softer;
	}



	/// <summary>
	/// Does nothing if the intro is already playing or music is muted; otherwise the intro plays at
	/// the menu music volume.
	/// </summary>
	public void PlayIntro() {
		if (AudioController.IsPlaying(music_intro) || IsMuteMusic)
			return;
		
		StopMusic();
		
		_mus = AudioController.PlayMusic(music_intro);
		_mus.volume = _musicMenuVolume;
		_isMusicStop = false;
	}
	
	
	/// <summary>
	/// There is no mute check here; a muted state still silences the track through the Music
	/// category volume of 0.
	/// </summary>
	public void PlayMusicMenu() {
		if (AudioController.IsPlaying(music_menu))
			return;
		
		StopMusic();

		_mus = AudioController.PlayMusic(music_menu);
		_isMusicStop = false;
	}







    /// <summary>
    /// Also sets the track's volume to 0 when muted, on top of the category volume.
    /// </summary>
    public void PlayMusicGame() {
		if (AudioController.IsPlaying(music_gameplay))
			return;

		StopMusic();

		_mus = AudioController.PlayMusic(music_gameplay);
		if (IsMuteMusic) {
			_mus.volume = 0;
		} else {
			_mus.volume = _musicGameNormalerVolume;
		}
		
		_isMusicStop = false;
	}




	/// <summary>
	/// When the sound is already playing, a second instance starts only if isRepeat is true. A
	/// fade-in is applied only when the item's sub-item defines a positive FadeIn.
	/// </summary>
	public void PlaySfx(string audioID, bool fadeIn = true, bool isRepeat = false) {
		if (AudioController.IsPlaying(audioID)) {
			if (isRepeat) {
				AudioController.Play(audioID);
			}

			return;
		}

		AudioObject audio = AudioController.Play(audioID);
		if (fadeIn && audio != null && audio.subItem != null) {
			if (audio.subItem.FadeIn > 0) {
				audio.FadeIn(audio.subItem.FadeIn);
			}
		}
    }


	/// <summary>
	/// Stops every playing instance of the ID, each with its own fade-out.
	/// </summary>
	public void StopSfx(string audioID, bool fadeOut = true) {
		List<AudioObject> plays = AudioController.GetPlayingAudioObjects(audioID);

		if (plays.Count < 1)
			return;


		foreach (AudioObject audioObj in plays) {
			StopAudioObj(audioObj, fadeOut);
		}
	}



	/// <summary>
	/// Uses the sub-item's fade-out time when it is positive; otherwise the music stops at once.
	/// </summary>
	public void StopMusic()
	{
		if (_isMusicStop)
			return;

		if(_mus != null)
		{
			if (_mus.subItem != null && _mus.subItem.FadeOut > 0)
			{
				_mus.Stop(_mus.subItem.FadeOut);
			}
			else
			{
				_mus.Stop();
			}
		}

		_isMusicStop = true;
	}
	
	
	void StopAudioObj(AudioObject audio, bool fadeOut) {
		if (fadeOut && audio.subItem.FadeOut > 0) {
			audio.Stop(audio.subItem.FadeOut);
		} else {
			audio.Stop();
		}
	}









	/// <summary>
	/// Keeps the muted volume of 0 when music is muted, and pauses Sfx only when sound is not
	/// muted.
	/// </summary>
	public void MusicSofter() {
		if (!IsMuteMusic && _mus != null)
		{
			_mus.volume = _musicGameSofterVolume;
		}


		if (!AudioController.IsSoundMuted()) {
			AudioController.PauseCategory("Sfx");
        }
    }

    /// <summary>
    /// Reverses MusicSofter by restoring the normal gameplay volume and resuming the Sfx category.
    /// </summary>
    public void MusicNormaler() {
		if (!IsMuteMusic && _mus != null)
		{
			_mus.volume = _musicGameNormalerVolume;
		}


		if (!AudioController.IsSoundMuted()) {
			AudioController.UnpauseCategory("Sfx");
		}
    }



    /// <summary>
    /// Only Pause lowers the music. Pause, Win, PrePlay, SettingsMap and Settings play the popup
    /// sound; other types and null do nothing.
    /// </summary>
    public void OnPopUpOpened(PopUpManager.PopUpType? popUpType) {
        if (popUpType.HasValue)
        {
			switch (popUpType.Value) {
			case PopUpManager.PopUpType.Pause:
				MusicSofter();
				PlaySfx(pop_up_appear);
				break;
			case PopUpManager.PopUpType.Win:
			case PopUpManager.PopUpType.PrePlay:
			case PopUpManager.PopUpType.SettingsMap:
			case PopUpManager.PopUpType.Settings:
				PlaySfx(pop_up_appear);
				break;
			}
        }
    }


    /// <summary>
    /// Only closing Pause restores the music, which matches OnPopUpOpened.
    /// </summary>
    public void OnPopUpClosed(PopUpManager.PopUpType? popUpType) {
        if (popUpType.HasValue)
        {
			if (popUpType.Value == PopUpManager.PopUpType.Pause) {
				MusicNormaler();
			}
        }
    }


	/// <summary>
	/// MainMenu and Company both use the menu music, so moving between them does not restart it.
	/// </summary>
	public void OnFrontendOpened(UIFrontendManager.FrontendPanelType? Type) {
        if (Type.HasValue)
        {
			switch (Type.Value) {
			case UIFrontendManager.FrontendPanelType.MainMenu:
			case UIFrontendManager.FrontendPanelType.Company:
				PlayMusicMenu();
				break;
			}
		}
    }



	/// <summary>
	/// IsMuteMusic is also read by PlayIntro, PlayMusicGame and the softer and normal methods.
	/// </summary>
	public void MuteMusic(bool isMute) {
		IsMuteMusic = isMute;

		if (isMute) {
			AudioController.SetCategoryVolume("Music", 0);
		} else {
			AudioController.SetCategoryVolume("Music", 1);
		}
	}


	public void MuteSounds(bool isMute) {
		IsMuteSounds = isMute;
		if (isMute) {
			AudioController.SetCategoryVolume("Sfx", 0);
		} else {
			AudioController.SetCategoryVolume("Sfx", 1);
		}
	}

    public bool IsMuteSounds { get; set; }

    /// <summary>
    /// The count rises on every call, even when the sound is already playing. Two calls give a
    /// count of 2; the first StopSfxDraft leaves 1 and keeps the sound, and the second reaches 0
    /// and stops it.
    /// </summary>
    public void PlaySfxDraft()
    {
        _countPlayDraft++;

        if (AudioController.IsPlaying(monsters_chain_appear))
            return;

        PlaySfx(monsters_chain_appear);
    }


    public void StopSfxDraft()
    {
        _countPlayDraft--;

        if(AudioController.IsPlaying(monsters_chain_appear) && _countPlayDraft <= 0)
            StopSfx(monsters_chain_appear);
    }

	public void DeInit()
	{
		AudioController.StopCategory ("Sfx");
	}
}
